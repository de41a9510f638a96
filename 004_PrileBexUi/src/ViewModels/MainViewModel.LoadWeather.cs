/*
 * Loads and shows the weather for either a saved place or the device's current position, as one
 * part of the main view model. Coordinates come from a live location fix, or else from the last
 * stored coordinates. The weather service turns them into a forecast, which BindWeatherData
 * applies to the view model. Location failures are reported through dialogs and logging. The
 * result is then forwarded to the forecast page by message, and a subscription check is started
 * without being awaited.
 */
using AsyncAwaitBestPractices;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Data;
using PrileBex.Core.Extensions;
using PrileBex.Core.Helpers;
using PrileBex.Core.Models;
using PrileBex.Core.Services;
using PrileBex.Ui.Commands;
using PrileBex.Ui.Models;
using FreshMvvm;
using Plugin.InAppBilling;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace PrileBex.Ui.ViewModels
{
	public partial class MainViewModel : BasePageModel
	{
		/// <summary>
		/// Loads the forecast for a saved place (id &gt; 0) or the device position (id 0); -1 loads
		/// nothing. Busy and refreshing flags are cleared and the forecast page updated (once a
		/// place's weather is bound) for every id except -1.
		/// </summary>
		private async Task LoadWeather(long id)
		{
			// Runs before the id check, so the flag is cleared even when the method returns early.
			Preferences.Set("AppJustLaunched", false);

			if (id == Constants.NoCurrentLocationId)
			{
				return;
			}

			// The busy indicator is raised only when no pull-to-refresh is running. For example,
			// if IsRefreshing is true, IsBusy stays false, so only one spinner shows.
			IsBusy = !IsRefreshing;
			FollowLocationImage = id == Constants.FollowMyLocationId ? "navmarker" : "empty.png";

			if (id == Constants.FollowMyLocationId)
			{
				try
				{
					var request = new GeolocationRequest(GeolocationAccuracy.High, Constants.GettingLocationTimeout)
					{
						Timeout = Constants.GettingLocationTimeout
					};
					// Cancelling the shared token makes this throw OperationCanceledException,
					// which the empty handler below swallows.
					var location = (await Geolocation.GetLocationAsync(request, _cancellationToken.Token)).ToMaybe();

					if (location.HasValue)
					{
						var (weather, status) = await _weatherService.GetWeatherByCoordinates(location.Value.Latitude, location.Value.Longitude, null, _cancellationToken.Token);
						BindWeatherData(weather, status);

						if (weather.HasValue)
						{
							// The place the service resolved is recorded as the followed location,
							// but only when weather came back.
							await _weatherService.UpdateFollowMyLocation(weather.Value.Location.Id, weather.Value.Location.Name, weather.Value.Location.State, weather.Value.Location.TimeZone);
						}
					}
					else
					{
						// Without a fresh fix, the last stored coordinates are used instead. They
						// default to 0 when nothing has been stored.
						double latitude = Preferences.Get("LastLocationLatitude", 0d);
						double longitude = Preferences.Get("LastLocationLongitude", 0d);

						// If either coordinate is about zero, the pair is treated as missing, and
						// the user is told their location could not be found.
						if (!latitude.AboutEquals(0d) && !longitude.AboutEquals(0d))
						{
							var (weather, status) = await _weatherService.GetWeatherByCoordinates(latitude, longitude, null, _cancellationToken.Token);
							BindWeatherData(weather, status);

							if (weather.HasValue)
							{
								await _weatherService.UpdateFollowMyLocation(weather.Value.Location.Id, weather.Value.Location.Name, weather.Value.Location.State, weather.Value.Location.TimeZone);
							}
						}
						else
						{
							_userDialogs.Alert("We were unable to determine your location. Please try again", "Location error", null);
							_appInsights.Debug("LocationsNearbyAddViewModel", "We were unable to determine your location. Please try again", null);
						}
					}
				}
				catch (FeatureNotSupportedException ex)
				{
					_userDialogs.Alert("It looks like your device does not support location services. You can not use your current location to get the weather.", "Location service not supported", null);
					_appInsights.Debug("MainViewModel", "It looks like your device does not support location services. You can not use your current location to get the weather.", ex);
				}
				catch (PermissionException ex)
				{
					// A true answer means the user chose "Go to app settings".
					bool openSettings = await _userDialogs.ConfirmAsync("You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.", "Location persmission is requied", "Go to app settings", "Cancel", null);

					if (openSettings)
					{
						_appInsights.Debug("MainViewModel", "Opened settings UI. You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.", ex);
						AppInfo.ShowSettingsUI();
					}
					else
					{
						_appInsights.Debug("MainViewModel", "You have not given PrileBex app access to your location. Access to your location is required to get the weather of your current location.", ex);
					}
				}
				catch (OperationCanceledException)
				{
				}
				catch (Exception ex)
				{
					// This handler is reached only by exceptions not matched by the more specific
					// catch clauses above.
					_userDialogs.Alert("An error has occured getting your location. Please try again.", "Location error", null);
					LogException("MainViewModel", "An error has occured getting your location. Please try again.", ex);
				}
			}
			else
			{
				// For a saved place only cancellation is handled here, and no dialog is shown.
				try
				{
					var (weather, status) = await _weatherService.GetWeatherByLocation(id, null, _cancellationToken.Token);
					BindWeatherData(weather, status);
				}
				catch (OperationCanceledException)
				{
				}
			}

			// The busy and refreshing flags are reset only after the fetch and any dialogs have
			// finished.
			IsBusy = false;
			IsRefreshing = false;
			FollowLocationImage = id == Constants.FollowMyLocationId ? "navmarker" : "empty.png";

			// The forecast page shows a place's weather, so it is updated once one has been bound.
			if (Location != null)
			{
				// The forecast page receives Days.Day1 along with the current forecast, issue
				// dates and graph temperature data.
				var forecastData = new ForecastWithRegionData(Location, WeekForecast, Days.Day1, ForecastIssueDate, RegionPrecisIssueDate, _forecastGraphsTempMax, _forecastGraphsTempMin);
				_messenger.Send(new UpdateForecastPageCommand(forecastData), null);
			}

			// SafeFireAndForget starts the check without awaiting it, so LoadWeather completes
			// without waiting for the check.
			PeriodicallyCheckSubscriptionStillActive().SafeFireAndForget();
		}
	}
}
