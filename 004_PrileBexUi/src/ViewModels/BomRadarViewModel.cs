/*
 * Drives a modal page that resolves the current weather location to a radar page address, which
 * the user can then open in an external browser, or closes the modal. Init starts BindLocation
 * without awaiting it, so BomWebsiteUrl is set only after the page is already showing.
 * BindLocation picks a postcode, asks IBomService for matching locations and builds the address
 * from the chosen one. When no location can be chosen, BindLocation closes the modal itself.
 * Closing sends the stored current location through the messenger, cancels the token source and
 * pops the page.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using PrileBex.Core.Services;
using Xamarin.Essentials;

namespace PrileBex.Ui.ViewModels
{
    public class BomRadarViewModel : BasePageModel
    {
        private readonly IWeatherService _weatherService;
        private readonly IBomService _bomService;
        private readonly IMessenger _messenger;
        private readonly IAppInsights _appInsights;
        private readonly CancellationTokenSource _cancellationToken;

        private string _bomWebsiteUrl;

        public string BomWebsiteUrl
        {
            get => _bomWebsiteUrl;
            set
            {
                // Ordinal comparison skips the change notification when the same text is set
                // again, including null replacing null.
                if (string.Equals(_bomWebsiteUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bomWebsiteUrl = value;
                RaisePropertyChanged();
            }
        }

        public IAsyncCommand CloseModalTappedCommand { get; }

        public IAsyncCommand OpenBrowserTappedCommand { get; }

        public BomRadarViewModel(
            IWeatherService weatherService,
            IBomService bomService,
            IMessenger messenger,
            IAppInsights appInsights)
            : base(appInsights)
        {
            _weatherService = weatherService;
            _bomService = bomService;
            _messenger = messenger;
            _appInsights = appInsights;
            _cancellationToken = new CancellationTokenSource();

            CloseModalTappedCommand = new AsyncCommand(
                ExecuteCloseModalTappedAsync,
                onException: ex =>
                {
                    var tag = nameof(WarningsViewModel);
                    var message = "Calling CloseModalTappedCommand";

                    LogException(
                        tag,
                        message,
                        ex);
                });

            OpenBrowserTappedCommand = new AsyncCommand(
                ExecuteOpenBrowserTappedAsync,
                onException: ex =>
                {
                    var tag = nameof(WarningsViewModel);
                    var message = "Calling OpenBrowserTappedCommand";

                    LogException(
                        tag,
                        message,
                        ex);
                });

            Title = "BOM Radar";
        }

        public override void Init(object initData)
        {
            base.Init(initData);

	        _appInsights.Track(Title);

	        _messenger.Send(new SetUiNavigationBarAppearanceCommand("#000000"));

	        // Init does not wait for this lookup, so the URL can still be null while the page is
	        // visible.
	        BindLocation().SafeFireAndForget();
        }

        private async Task BindLocation()
        {
	        // The stored postcode is used first. Only when it is blank is one taken from the
	        // closest locations to the current location id, picking the first entry with a
	        // non-empty postcode. If none has one, the postcode is still passed on as it is.
	        var postcode = Constants.CurrentWeatherPostcode;

	        if (string.IsNullOrWhiteSpace(postcode))
	        {
		        var closestLocations = await _weatherService.
			        GetClosestLocationsById(
				        Constants.CurrentWeatherLocationId);

		        if (closestLocations.Item1.HasValue)
		        {
			        postcode = closestLocations.Item1.Value
				        .FirstOrDefault(x => !string.IsNullOrEmpty(x.Postcode))
				        ?.Postcode;
		        }
	        }

	        var (bomLocations, status) = await _bomService.
		        GetBomLocationsByPostcode(postcode);

	        // The lookup counts only when it returns a value and an Ok status; any other outcome
	        // closes the modal.
	        if (bomLocations.HasValue && status == ApiCallStatusEnum.Ok)
	        {
		        // A location whose name equals the current location name (exact, case-sensitive)
		        // is preferred. Otherwise the first returned location is used, and an empty list
		        // closes the modal.
		        var sameNameLocation = bomLocations.Value
			        .Data
			        .FirstOrDefault(x => x.Name == Constants.CurrentWeatherLocation)
			        .ToMaybe();

		        if (sameNameLocation.HasValue)
		        {
			        var location = sameNameLocation.Value;

			        BomWebsiteUrl = BuildBomWebsiteUrl(location.Geohash, location.Name);
		        }
		        else
		        {
			        var firstLocation = bomLocations.Value
				        .Data
				        .FirstOrDefault()
				        .ToMaybe();

			        if (firstLocation.HasValue)
			        {
				        var location = firstLocation.Value;

				        BomWebsiteUrl = BuildBomWebsiteUrl(location.Geohash, location.Name);
			        }
			        else
			        {
				        await ExecuteCloseModalTappedAsync();
			        }
		        }
	        }
	        else
	        {
		        await ExecuteCloseModalTappedAsync();
	        }
        }

        private async Task ExecuteCloseModalTappedAsync()
        {
	        _appInsights.Track("BOM Radar Closed");

	        // Falls back to NoCurrentLocationId when no current location is stored, then sends it
	        // as a ChangeLocationCommand before the page is torn down.
	        var locationId = Preferences.Get("CurrentLocation", Constants.NoCurrentLocationId);

	        _messenger.Send(new ChangeLocationCommand(locationId));

	        _cancellationToken.Cancel();

	        // Clearing the binding context before popping leaves the page with no reference to
	        // this view model. ToolbarItems is null-checked before it is cleared.
	        CurrentPage.BindingContext = null;

	        CurrentPage.ToolbarItems?.Clear();

	        await CoreMethods.PopPageModel(true);
        }

        private async Task ExecuteOpenBrowserTappedAsync()
        {
	        _appInsights.Track("BOM Radar Open Browser");

	        await Browser.OpenAsync(BomWebsiteUrl, BrowserLaunchMode.External);
        }

        private string BuildBomWebsiteUrl(
	        string geohash,
	        string name)
        {
	        // The address is the fixed base, then the geohash, a hyphen and the slug of the name.
	        // For example, geohash g and name n give base + g + "-" + GenerateSlug(n).
	        return @"https://weather.bom.gov.au/location/" + geohash +
	               "-" + name.GenerateSlug();
        }
    }
}
