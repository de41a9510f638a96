/*
 * A selectable location with city, postcode, state and time zone, optionally carrying a distance,
 * plus display strings for the UI. The constructor rejects ids that are not positive and text
 * fields that are null, but the properties stay settable afterwards without those checks.
 */
using System;

using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    public class LocationItem
    {
        private string _postcode;
        private readonly double _distance;

        public LocationItem(long locationId,
                            string city,
                            string postcode,
                            string state,
                            string timeZone,
                            bool selected)
        {
            // Zero is rejected as well as negative values, so a locationId of 0 throws.
            if (locationId <= 0)
                throw new ArgumentOutOfRangeException(nameof(locationId));
            
            LocationId = locationId;
            City = city ?? throw new ArgumentNullException(nameof(city));
            Postcode = postcode ?? throw new ArgumentNullException(nameof(postcode));
            State = state ?? throw new ArgumentNullException(nameof(state));
            TimeZone = timeZone ?? throw new ArgumentNullException(nameof(timeZone));
            Selected = selected;
        }

        /// <summary>
        /// The six-argument constructor leaves _distance at 0, so Distance then reads "0 km".
        /// </summary>
        public LocationItem(long locationId,
                            string city,
                            string postcode,
                            string state,
                            string timeZone,
                            bool selected,
                            double distance)
            : this(locationId, city, postcode, state, timeZone, selected)
        {
            _distance = distance;
        }

        public long LocationId { get; set; }
        public string City { get; set; }

        public string Postcode
        {
            // A stored postcode of "0" reads back as an empty string. For example, "0" gives ""
            // and "3000" comes back unchanged.
            get => _postcode != "0" ? _postcode : "";
            set => _postcode = value;
        }

        public string State { get; set; }
        public string TimeZone { get; set; }
        public bool Selected { get; set; }

        public string Distance => $"{_distance} km";

        public FormattedString CityPostcode
        {
            get
            {
                var result = new FormattedString();
                result.Spans.Add(new Span
                {
                    Text = $"{City} ",
                    FontAttributes = FontAttributes.Bold,
                    ForegroundColor = (Color)Application.Current.Resources["ColorGrey"]
                });
                result.Spans.Add(new Span
                {
                    Text = $"{Postcode}",
                    ForegroundColor = (Color)Application.Current.Resources["ColorLightGrey"]
                });
                return result;
            }
        }
    }
}
