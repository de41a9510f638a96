/*
 * Holds one location's forecast entry for a Xamarin.Forms view; the constructor checks the ids and
 * the forecast text, the display fields stay settable afterwards, and FollowLocation is computed
 * from Id and IsLoadingWeather.
 */
using System;
using System.ComponentModel;
using PropertyChanged;
using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    public class LocationsModel : INotifyPropertyChanged
    {
        public LocationsModel(long id, long locationId, FormattedString forecast, string precisImageSource,
            string precisImageOverlaySource, string forecastMin, string forecastMax)
        {
            // Id may be zero, unlike LocationId; zero is the value FollowLocation tests for.
            if (id < 0) { throw new ArgumentOutOfRangeException(nameof(id)); }
            if (locationId <= 0) { throw new ArgumentOutOfRangeException(nameof(locationId)); }

            Id = id;
            LocationId = locationId;
            // Only Forecast is null-checked here; the image sources and min/max strings may be
            // null.
            Forecast = forecast ?? throw new ArgumentNullException(nameof(forecast));
            PrecisImageSource = precisImageSource;
            PrecisImageOverlaySource = precisImageOverlaySource;
            ForecastMin = forecastMin;
            ForecastMax = forecastMax;
        }

        public long Id { get; }

        public long LocationId { get; }

        public FormattedString Forecast { get; set; }

        public string PrecisImageSource { get; set; }

        public string PrecisImageOverlaySource { get; set; }

        public string ForecastMin { get; set; }

        public string ForecastMax { get; set; }

        /// <summary>
        /// True only when Id is 0 and no weather load is running; for example, Id 0 with
        /// IsLoadingWeather true gives false.
        /// </summary>
        public bool FollowLocation => Id == 0 && IsLoadingWeather == false;

        public bool IsLoadingWeather { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
