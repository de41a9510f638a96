/*
 * Holds the display values for a seven-day forecast as 189 properties (27 kinds of value, each
 * repeated for days 1 through 7) and reports changes to them through INotifyPropertyChanged. Every
 * property has a private backing field, a getter that returns it, and a setter that compares the
 * incoming value with the stored one, returns early when they match, and otherwise stores it and
 * calls UpdateProperty with the property's own name. UpdateProperty is the one place that raises
 * PropertyChanged, so every change notice passes through it. Fields start as placeholders: "-"
 * text, "empty.png" names, a one-span "-" FormattedString, or images fetched from
 * UiHelpers.GetWiImage while the object is built. Callers fill the model by plain property
 * assignment, one property at a time, with no required order between properties.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    /// <summary>
    /// The class keeps no collection of days: each day's values live in separately named fields, so
    /// filling the model means addressing each DayN property by name, and there is no index to loop
    /// over.
    /// </summary>
    public class ForecastsModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Each FormattedString initializer builds its own instance holding one Span whose Text is
        /// "-", so the 14 FormattedString fields never share a span list, and editing the spans of
        /// one day leaves the others untouched.
        /// </summary>
        private FormattedString day1Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day2Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day3Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day4Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day5Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day6Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day7Forecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        /// <summary>
        /// The RegionPrecis forecasts for days 1 to 7 get the same one-span "-" placeholder as the
        /// Forecast fields, and each one is created fresh for its own field.
        /// </summary>
        private FormattedString day1RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day2RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day3RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day4RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day5RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day6RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };
        private FormattedString day7RegionPrecisForecast = new FormattedString { Spans = { new Span { Text = "-" } } };

        /// <summary>
        /// Image names are stored as plain strings, not as ImageSource objects. Every day starts
        /// with "empty.png" in both the ImageSource and ImageOverlaySource slots, and this class
        /// never turns a name into an image.
        /// </summary>
        private string day1ImageSource = "empty.png";
        private string day2ImageSource = "empty.png";
        private string day3ImageSource = "empty.png";
        private string day4ImageSource = "empty.png";
        private string day5ImageSource = "empty.png";
        private string day6ImageSource = "empty.png";
        private string day7ImageSource = "empty.png";
        /// <summary>
        /// Overlay names share the "empty.png" default with the base image names, so until a caller
        /// sets both, a day reports the same name in both slots.
        /// </summary>
        private string day1ImageOverlaySource = "empty.png";
        private string day2ImageOverlaySource = "empty.png";
        private string day3ImageOverlaySource = "empty.png";
        private string day4ImageOverlaySource = "empty.png";
        private string day5ImageOverlaySource = "empty.png";
        private string day6ImageOverlaySource = "empty.png";
        private string day7ImageOverlaySource = "empty.png";

        /// <summary>
        /// Min and Max are held as text, not numbers. "-" marks a value not yet set, and any unit
        /// or rounding is whatever the caller put into the string.
        /// </summary>
        private string day1Min = "-";
        private string day2Min = "-";
        private string day3Min = "-";
        private string day4Min = "-";
        private string day5Min = "-";
        private string day6Min = "-";
        private string day7Min = "-";
        private string day1Max = "-";
        private string day2Max = "-";
        private string day3Max = "-";
        private string day4Max = "-";
        private string day5Max = "-";
        private string day6Max = "-";
        private string day7Max = "-";
        /// <summary>
        /// Each Top/Bottom pair (rain, wind, sunrise, sunset, UV, moon) is two independent strings.
        /// Nothing here keeps the two halves of a pair in step, so a caller that changes one half
        /// must change the other itself.
        /// </summary>
        private string day1RainTopText = "-";
        private string day2RainTopText = "-";
        private string day3RainTopText = "-";
        private string day4RainTopText = "-";
        private string day5RainTopText = "-";
        private string day6RainTopText = "-";
        private string day7RainTopText = "-";
        private string day1RainBottomText = "-";
        private string day2RainBottomText = "-";
        private string day3RainBottomText = "-";
        private string day4RainBottomText = "-";
        private string day5RainBottomText = "-";
        private string day6RainBottomText = "-";
        private string day7RainBottomText = "-";
        private string day1WindTopText = "-";
        private string day2WindTopText = "-";
        private string day3WindTopText = "-";
        private string day4WindTopText = "-";
        private string day5WindTopText = "-";
        private string day6WindTopText = "-";
        private string day7WindTopText = "-";
        private string day1WindBottomText = "-";
        private string day2WindBottomText = "-";
        private string day3WindBottomText = "-";
        private string day4WindBottomText = "-";
        private string day5WindBottomText = "-";
        private string day6WindBottomText = "-";
        private string day7WindBottomText = "-";
        private string day1SunriseTopText = "-";
        private string day2SunriseTopText = "-";
        private string day3SunriseTopText = "-";
        private string day4SunriseTopText = "-";
        private string day5SunriseTopText = "-";
        private string day6SunriseTopText = "-";
        private string day7SunriseTopText = "-";
        private string day1SunriseBottomText = "-";
        private string day2SunriseBottomText = "-";
        private string day3SunriseBottomText = "-";
        private string day4SunriseBottomText = "-";
        private string day5SunriseBottomText = "-";
        private string day6SunriseBottomText = "-";
        private string day7SunriseBottomText = "-";
        private string day1SunsetTopText = "-";
        private string day2SunsetTopText = "-";
        private string day3SunsetTopText = "-";
        private string day4SunsetTopText = "-";
        private string day5SunsetTopText = "-";
        private string day6SunsetTopText = "-";
        private string day7SunsetTopText = "-";
        private string day1SunsetBottomText = "-";
        private string day2SunsetBottomText = "-";
        private string day3SunsetBottomText = "-";
        private string day4SunsetBottomText = "-";
        private string day5SunsetBottomText = "-";
        private string day6SunsetBottomText = "-";
        private string day7SunsetBottomText = "-";
        private string day1UvTopText = "-";
        private string day2UvTopText = "-";
        private string day3UvTopText = "-";
        private string day4UvTopText = "-";
        private string day5UvTopText = "-";
        private string day6UvTopText = "-";
        private string day7UvTopText = "-";
        private string day1UvBottomText = "-";
        private string day2UvBottomText = "-";
        private string day3UvBottomText = "-";
        private string day4UvBottomText = "-";
        private string day5UvBottomText = "-";
        private string day6UvBottomText = "-";
        private string day7UvBottomText = "-";
        /// <summary>
        /// RainChanceText is a lone string per day with no Top/Bottom partner.
        /// </summary>
        private string day1RainChanceText = "-";
        private string day2RainChanceText = "-";
        private string day3RainChanceText = "-";
        private string day4RainChanceText = "-";
        private string day5RainChanceText = "-";
        private string day6RainChanceText = "-";
        private string day7RainChanceText = "-";
        /// <summary>
        /// DayAbbrText starts as "-" like the other strings. It is not derived from any date in
        /// this class, so a caller has to supply it.
        /// </summary>
        private string day1DayAbbrText = "-";
        private string day2DayAbbrText = "-";
        private string day3DayAbbrText = "-";
        private string day4DayAbbrText = "-";
        private string day5DayAbbrText = "-";
        private string day6DayAbbrText = "-";
        private string day7DayAbbrText = "-";
        /// <summary>
        /// The moon Top and Bottom values come as Text and Description pairs, four strings per day,
        /// and each one is set and announced on its own.
        /// </summary>
        private string day1MoonTopText = "-";
        private string day2MoonTopText = "-";
        private string day3MoonTopText = "-";
        private string day4MoonTopText = "-";
        private string day5MoonTopText = "-";
        private string day6MoonTopText = "-";
        private string day7MoonTopText = "-";
        private string day1MoonTopDescription = "-";
        private string day2MoonTopDescription = "-";
        private string day3MoonTopDescription = "-";
        private string day4MoonTopDescription = "-";
        private string day5MoonTopDescription = "-";
        private string day6MoonTopDescription = "-";
        private string day7MoonTopDescription = "-";
        private string day1MoonBottomText = "-";
        private string day2MoonBottomText = "-";
        private string day3MoonBottomText = "-";
        private string day4MoonBottomText = "-";
        private string day5MoonBottomText = "-";
        private string day6MoonBottomText = "-";
        private string day7MoonBottomText = "-";
        private string day1MoonBottomDescription = "-";
        private string day2MoonBottomDescription = "-";
        private string day3MoonBottomDescription = "-";
        private string day4MoonBottomDescription = "-";
        private string day5MoonBottomDescription = "-";
        private string day6MoonBottomDescription = "-";
        private string day7MoonBottomDescription = "-";

        /// <summary>
        /// These initializers call UiHelpers.GetWiImage once per field while the object is being
        /// built: seven times with "moonset" for the top images and seven times with "moonrise" for
        /// the bottom ones. Field initializers run in declaration order before any constructor
        /// body, so these calls happen on whatever thread creates the model.
        /// </summary>
        private ImageSource day1MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        private ImageSource day2MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        private ImageSource day3MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        private ImageSource day4MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        private ImageSource day5MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        private ImageSource day6MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        private ImageSource day7MoonTopImageSource = UiHelpers.GetWiImage("moonset");
        /// <summary>
        /// The bottom moon images default to GetWiImage("moonrise"), the counterpart of the
        /// "moonset" default used for the top images.
        /// </summary>
        private ImageSource day1MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");
        private ImageSource day2MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");
        private ImageSource day3MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");
        private ImageSource day4MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");
        private ImageSource day5MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");
        private ImageSource day6MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");
        private ImageSource day7MoonBottomImageSource = UiHelpers.GetWiImage("moonrise");

        /// <summary>
        /// MoonPhaseText and MoonPercentage start as "-" like the other strings, and unlike the
        /// moon image defaults they involve no helper call.
        /// </summary>
        private string day1MoonPhaseText = "-";
        private string day2MoonPhaseText = "-";
        private string day3MoonPhaseText = "-";
        private string day4MoonPhaseText = "-";
        private string day5MoonPhaseText = "-";
        private string day6MoonPhaseText = "-";
        private string day7MoonPhaseText = "-";
        private string day1MoonPercentage = "-";
        private string day2MoonPercentage = "-";
        private string day3MoonPercentage = "-";
        private string day4MoonPercentage = "-";
        private string day5MoonPercentage = "-";
        private string day6MoonPercentage = "-";
        private string day7MoonPercentage = "-";

        /// <summary>
        /// Seven more GetWiImage calls, all with "moon-waning-crescent-6", bring the total to 21
        /// helper calls for each new ForecastsModel.
        /// </summary>
        private ImageSource day1MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");
        private ImageSource day2MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");
        private ImageSource day3MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");
        private ImageSource day4MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");
        private ImageSource day5MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");
        private ImageSource day6MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");
        private ImageSource day7MoonImageSource = UiHelpers.GetWiImage("moon-waning-crescent-6");

        /// <summary>
        /// Raised by UpdateProperty with the name of the property that changed. A listener attached
        /// after construction gets no notice for the placeholder values, only for later changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every property in the class has this same shape: the getter returns the backing field,
        /// and the setter stores and notifies only on a change. This first one shows the shape for
        /// a FormattedString.
        /// </summary>
        public FormattedString Day1Forecast
        {
            get { return day1Forecast; }
            set
            {
                // The static object.Equals returns true when both arguments are the same reference
                // or both are null, and otherwise asks the stored object's Equals. So editing the
                // Spans of the current FormattedString in place and then reassigning that same
                // instance raises nothing; a refresh needs a new instance.
                if (Equals(day1Forecast, value))
                {
                    // When Equals reports a match, the old object stays in the field. If a
                    // different but equal instance was passed, later edits to that instance do not
                    // reach what the getter returns.
                    return;
                }

                // Storing before calling UpdateProperty matters: a handler that reads the property
                // back inside PropertyChanged would see the old FormattedString if these two lines
                // were swapped.
                day1Forecast = value;
                // nameof ties the event's property name to the real property, so a rename updates
                // both. A hand-written string that drifted from the name would notify a property
                // nobody listens for.
                UpdateProperty(nameof(Day1Forecast));
            }
        }

        public FormattedString Day2Forecast
        {
            get { return day2Forecast; }
            set
            {
                // Example: setting Day2Forecast to null while it holds the placeholder gives
                // object.Equals(placeholder, null) false, so null is stored and the event fires. A
                // second null then matches and is ignored.
                if (Equals(day2Forecast, value))
                {
                    return;
                }

                day2Forecast = value;
                UpdateProperty(nameof(Day2Forecast));
            }
        }

        public FormattedString Day3Forecast
        {
            get { return day3Forecast; }
            set
            {
                if (Equals(day3Forecast, value))
                {
                    return;
                }

                // Each day's setter writes only its own field, so setting Day3Forecast leaves days
                // 1, 2 and 4 to 7 as they were.
                day3Forecast = value;
                UpdateProperty(nameof(Day3Forecast));
            }
        }

        public FormattedString Day4Forecast
        {
            get { return day4Forecast; }
            set
            {
                if (Equals(day4Forecast, value))
                {
                    return;
                }

                day4Forecast = value;
                // The notice carries only the name "Day4Forecast", not the old or new value; a
                // listener that needs the value reads the getter.
                UpdateProperty(nameof(Day4Forecast));
            }
        }

        public FormattedString Day5Forecast
        {
            get { return day5Forecast; }
            set
            {
                // The original "-" placeholder object is not kept anywhere else, so clearing day 5
                // back to its starting look means building a new one-span "-" FormattedString.
                if (Equals(day5Forecast, value))
                {
                    return;
                }

                day5Forecast = value;
                UpdateProperty(nameof(Day5Forecast));
            }
        }

        public FormattedString Day6Forecast
        {
            get { return day6Forecast; }
            set
            {
                if (Equals(day6Forecast, value))
                {
                    return;
                }

                day6Forecast = value;
                // Handlers run synchronously inside this call, so the setter does not return until
                // every subscriber has finished.
                UpdateProperty(nameof(Day6Forecast));
            }
        }

        public FormattedString Day7Forecast
        {
            get { return day7Forecast; }
            set
            {
                // Assigning the object already held, as in Day7Forecast = Day7Forecast, is caught
                // by the reference check and raises nothing.
                if (Equals(day7Forecast, value))
                {
                    return;
                }

                day7Forecast = value;
                UpdateProperty(nameof(Day7Forecast));
            }
        }

        /// <summary>
        /// The RegionPrecis forecasts match the Forecast ones in type, default and change rule, but
        /// each has its own field and its own notice, so the two can be bound for the same day and
        /// update independently.
        /// </summary>
        public FormattedString Day1RegionPrecisForecast
        {
            get { return day1RegionPrecisForecast; }
            set
            {
                // The change test is the same reference-or-Equals test the Forecast setters use. A
                // FormattedString built from identical text is still a separate object, and it
                // passes as a change unless the type's Equals says they match.
                if (Equals(day1RegionPrecisForecast, value))
                {
                    return;
                }

                day1RegionPrecisForecast = value;
                UpdateProperty(nameof(Day1RegionPrecisForecast));
            }
        }

        public FormattedString Day2RegionPrecisForecast
        {
            get { return day2RegionPrecisForecast; }
            set
            {
                // Only listeners of Day2RegionPrecisForecast are told about this assignment;
                // anything watching Day2Forecast gets no notice from it.
                if (Equals(day2RegionPrecisForecast, value))
                {
                    return;
                }

                day2RegionPrecisForecast = value;
                UpdateProperty(nameof(Day2RegionPrecisForecast));
            }
        }

        public FormattedString Day3RegionPrecisForecast
        {
            // The getter hands out the stored FormattedString itself, so a caller that adds spans
            // to what Day3RegionPrecisForecast returns changes the model without any
            // PropertyChanged being raised.
            get { return day3RegionPrecisForecast; }
            set
            {
                if (Equals(day3RegionPrecisForecast, value))
                {
                    return;
                }

                day3RegionPrecisForecast = value;
                UpdateProperty(nameof(Day3RegionPrecisForecast));
            }
        }

        public FormattedString Day4RegionPrecisForecast
        {
            get { return day4RegionPrecisForecast; }
            set
            {
                // If a PropertyChanged handler sets Day4RegionPrecisForecast again to a different
                // object, this setter runs re-entrantly and raises a second notice before the
                // first call returns. Setting the same object again is stopped here.
                if (Equals(day4RegionPrecisForecast, value))
                {
                    return;
                }

                day4RegionPrecisForecast = value;
                UpdateProperty(nameof(Day4RegionPrecisForecast));
            }
        }

        public FormattedString Day5RegionPrecisForecast
        {
            get { return day5RegionPrecisForecast; }
            set
            {
                if (Equals(day5RegionPrecisForecast, value))
                {
                    return;
                }

                // The field is updated before handlers run, so if a handler throws, the exception
                // leaves the setter but Day5RegionPrecisForecast already holds the new value.
                day5RegionPrecisForecast = value;
                UpdateProperty(nameof(Day5RegionPrecisForecast));
            }
        }

        public FormattedString Day6RegionPrecisForecast
        {
            get { return day6RegionPrecisForecast; }
            set
            {
                if (Equals(day6RegionPrecisForecast, value))
                {
                    // The early return skips UpdateProperty entirely, so listeners cannot tell a
                    // rejected duplicate from no call at all.
                    return;
                }

                day6RegionPrecisForecast = value;
                UpdateProperty(nameof(Day6RegionPrecisForecast));
            }
        }

        public FormattedString Day7RegionPrecisForecast
        {
            get { return day7RegionPrecisForecast; }
            set
            {
                if (Equals(day7RegionPrecisForecast, value))
                {
                    return;
                }

                day7RegionPrecisForecast = value;
                // The string passed is exactly "Day7RegionPrecisForecast", the name a listener
                // compares against to learn which value moved.
                UpdateProperty(nameof(Day7RegionPrecisForecast));
            }
        }

        /// <summary>
        /// Holds an image name as a string. The model never checks that a file of that name exists,
        /// so a wrong name reaches listeners unchanged.
        /// </summary>
        public string Day1ImageSource
        {
            get { return day1ImageSource; }
            set
            {
                // The comparison is ordinal: "empty.png" and "Empty.png" are different values, so
                // changing only the case raises PropertyChanged.
                if (string.Equals(day1ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1ImageSource = value;
                UpdateProperty(nameof(Day1ImageSource));
            }
        }

        public string Day2ImageSource
        {
            get { return day2ImageSource; }
            set
            {
                // string.Equals accepts null on either side without throwing: null over null is no
                // change, and null over "empty.png" is a change that is stored and announced.
                if (string.Equals(day2ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2ImageSource = value;
                UpdateProperty(nameof(Day2ImageSource));
            }
        }

        public string Day3ImageSource
        {
            get { return day3ImageSource; }
            set
            {
                // An empty string differs from "empty.png", so assigning "" raises PropertyChanged
                // and leaves day 3 with an empty name.
                if (string.Equals(day3ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3ImageSource = value;
                UpdateProperty(nameof(Day3ImageSource));
            }
        }

        public string Day4ImageSource
        {
            get { return day4ImageSource; }
            set
            {
                if (string.Equals(day4ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                // No trimming or path handling happens here: "sun.png " with a trailing space is
                // stored as given and compares unequal to "sun.png".
                day4ImageSource = value;
                UpdateProperty(nameof(Day4ImageSource));
            }
        }

        /// <summary>
        /// Strings cannot be changed in place and the field is private, so this setter is the only
        /// way Day5ImageSource can change, and every change of name produces a notice.
        /// </summary>
        public string Day5ImageSource
        {
            get { return day5ImageSource; }
            set
            {
                if (string.Equals(day5ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5ImageSource = value;
                UpdateProperty(nameof(Day5ImageSource));
            }
        }

        /// <summary>
        /// Here ImageSource is only part of the property's name. This property stores a string; the
        /// moon properties further down hold actual Xamarin.Forms ImageSource objects.
        /// </summary>
        public string Day6ImageSource
        {
            get { return day6ImageSource; }
            set
            {
                if (string.Equals(day6ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6ImageSource = value;
                UpdateProperty(nameof(Day6ImageSource));
            }
        }

        public string Day7ImageSource
        {
            get { return day7ImageSource; }
            set
            {
                // The ordinal comparison works code unit by code unit, so the current culture
                // never makes two different names count as equal.
                if (string.Equals(day7ImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7ImageSource = value;
                UpdateProperty(nameof(Day7ImageSource));
            }
        }

        /// <summary>
        /// A day's overlay name is kept apart from its base image name. The two setters never touch
        /// each other's field, so both must be assigned to change both.
        /// </summary>
        public string Day1ImageOverlaySource
        {
            get { return day1ImageOverlaySource; }
            set
            {
                if (string.Equals(day1ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1ImageOverlaySource = value;
                UpdateProperty(nameof(Day1ImageOverlaySource));
            }
        }

        public string Day2ImageOverlaySource
        {
            get { return day2ImageOverlaySource; }
            set
            {
                // Setting Day2ImageOverlaySource back to "empty.png" while another name is stored
                // counts as a change and raises a notice like any other name.
                if (string.Equals(day2ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2ImageOverlaySource = value;
                UpdateProperty(nameof(Day2ImageOverlaySource));
            }
        }

        public string Day3ImageOverlaySource
        {
            get { return day3ImageOverlaySource; }
            set
            {
                if (string.Equals(day3ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Example: stored "empty.png", incoming "rain.png". string.Equals is false, so the
                // field becomes "rain.png" and PropertyChanged carries "Day3ImageOverlaySource".
                day3ImageOverlaySource = value;
                UpdateProperty(nameof(Day3ImageOverlaySource));
            }
        }

        public string Day4ImageOverlaySource
        {
            get { return day4ImageOverlaySource; }
            set
            {
                // A second identical assignment right after the first is caught here and raises
                // nothing, so repeated refreshes with unchanged data give listeners no work.
                if (string.Equals(day4ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4ImageOverlaySource = value;
                UpdateProperty(nameof(Day4ImageOverlaySource));
            }
        }

        public string Day5ImageOverlaySource
        {
            get { return day5ImageOverlaySource; }
            set
            {
                if (string.Equals(day5ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5ImageOverlaySource = value;
                // Because the name comes from nameof, renaming this property changes the reported
                // name too. Any listener that matches on the literal text "Day5ImageOverlaySource"
                // would have to follow.
                UpdateProperty(nameof(Day5ImageOverlaySource));
            }
        }

        public string Day6ImageOverlaySource
        {
            get { return day6ImageOverlaySource; }
            set
            {
                // null over null is no change under string.Equals, so clearing
                // Day6ImageOverlaySource twice raises only once.
                if (string.Equals(day6ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6ImageOverlaySource = value;
                UpdateProperty(nameof(Day6ImageOverlaySource));
            }
        }

        public string Day7ImageOverlaySource
        {
            get { return day7ImageOverlaySource; }
            set
            {
                if (string.Equals(day7ImageOverlaySource, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7ImageOverlaySource = value;
                // Handlers attached to PropertyChanged are invoked in the order they were added,
                // all before this setter returns.
                UpdateProperty(nameof(Day7ImageOverlaySource));
            }
        }

        /// <summary>
        /// Min values are opaque text: "12", "12.0" and "12°" are three different values to the
        /// ordinal check, and no parsing or range test is done.
        /// </summary>
        public string Day1Min
        {
            get { return day1Min; }
            set
            {
                if (string.Equals(day1Min, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1Min = value;
                UpdateProperty(nameof(Day1Min));
            }
        }

        public string Day2Min
        {
            get { return day2Min; }
            set
            {
                if (string.Equals(day2Min, value, StringComparison.Ordinal))
                {
                    // Setting Day2Min to the text it already holds, such as "7" over "7", returns
                    // here without an event.
                    return;
                }

                day2Min = value;
                UpdateProperty(nameof(Day2Min));
            }
        }

        /// <summary>
        /// Min and Max for a day are separate properties, and nothing here checks that Day3Min is
        /// below Day3Max.
        /// </summary>
        public string Day3Min
        {
            get { return day3Min; }
            set
            {
                if (string.Equals(day3Min, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3Min = value;
                UpdateProperty(nameof(Day3Min));
            }
        }

        public string Day4Min
        {
            get { return day4Min; }
            set
            {
                // A negative reading such as "-3" is just another string. It differs from the "-"
                // placeholder by its extra character, so it counts as a change.
                if (string.Equals(day4Min, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4Min = value;
                UpdateProperty(nameof(Day4Min));
            }
        }

        public string Day5Min
        {
            get { return day5Min; }
            set
            {
                if (string.Equals(day5Min, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Setting Day5Min to null over "-" stores null and raises the event; listeners
                // then read null, not the placeholder.
                day5Min = value;
                UpdateProperty(nameof(Day5Min));
            }
        }

        public string Day6Min
        {
            get { return day6Min; }
            set
            {
                if (string.Equals(day6Min, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6Min = value;
                // The notice is raised after the store, so a handler comparing Day6Min with
                // Day6Max reads the current minimum.
                UpdateProperty(nameof(Day6Min));
            }
        }

        public string Day7Min
        {
            get { return day7Min; }
            set
            {
                // Ordinal equality means "−3" written with a Unicode minus sign and "-3" written
                // with a hyphen are different strings here.
                if (string.Equals(day7Min, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7Min = value;
                UpdateProperty(nameof(Day7Min));
            }
        }

        /// <summary>
        /// Max mirrors Min for each day, with the same "-" default and the same ordinal change
        /// test; the two are filled and announced separately.
        /// </summary>
        public string Day1Max
        {
            get { return day1Max; }
            set
            {
                if (string.Equals(day1Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1Max = value;
                UpdateProperty(nameof(Day1Max));
            }
        }

        public string Day2Max
        {
            get { return day2Max; }
            set
            {
                // Replacing "20" with "20" returns here. Replacing it with " 20" does not, because
                // the leading space makes the strings differ.
                if (string.Equals(day2Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2Max = value;
                UpdateProperty(nameof(Day2Max));
            }
        }

        public string Day3Max
        {
            get { return day3Max; }
            set
            {
                if (string.Equals(day3Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3Max = value;
                // Each call raises exactly one notice for Day4Max... no: for Day3Max, even when
                // several days' maxima change together, because this class has no combined update.
                UpdateProperty(nameof(Day3Max));
            }
        }

        public string Day4Max
        {
            get { return day4Max; }
            set
            {
                // Assigning an empty string gives Day4Max a blank value that differs from the "-"
                // placeholder, so listeners are notified.
                if (string.Equals(day4Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4Max = value;
                UpdateProperty(nameof(Day4Max));
            }
        }

        /// <summary>
        /// Day5Max can be read at any time; before its first assignment it returns "-".
        /// </summary>
        public string Day5Max
        {
            get { return day5Max; }
            set
            {
                if (string.Equals(day5Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5Max = value;
                UpdateProperty(nameof(Day5Max));
            }
        }

        public string Day6Max
        {
            get { return day6Max; }
            set
            {
                // A handler that writes back to Day6Max the value it just read hits this check and
                // stops, so echoing a value does not loop.
                if (string.Equals(day6Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6Max = value;
                UpdateProperty(nameof(Day6Max));
            }
        }

        public string Day7Max
        {
            get { return day7Max; }
            set
            {
                if (string.Equals(day7Max, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7Max = value;
                // With no subscribers attached, this call does nothing beyond the null check in
                // UpdateProperty.
                UpdateProperty(nameof(Day7Max));
            }
        }

        /// <summary>
        /// Rain, wind, sunrise, sunset, UV and moon each come as a Top string and a Bottom string.
        /// RainTopText is the Top half for rain and defaults to "-".
        /// </summary>
        public string Day1RainTopText
        {
            get { return day1RainTopText; }
            set
            {
                if (string.Equals(day1RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1RainTopText = value;
                UpdateProperty(nameof(Day1RainTopText));
            }
        }

        public string Day2RainTopText
        {
            get { return day2RainTopText; }
            set
            {
                // Under the ordinal test, "5mm" and "5 mm" differ, so a change in spacing alone
                // raises a notice.
                if (string.Equals(day2RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2RainTopText = value;
                UpdateProperty(nameof(Day2RainTopText));
            }
        }

        public string Day3RainTopText
        {
            get { return day3RainTopText; }
            set
            {
                if (string.Equals(day3RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3RainTopText = value;
                // Setting Day3RainTopText leaves Day3RainBottomText as it was, so a listener
                // refreshing both halves has to handle two separate notices.
                UpdateProperty(nameof(Day3RainTopText));
            }
        }

        public string Day4RainTopText
        {
            get { return day4RainTopText; }
            set
            {
                // null is accepted and stored when it differs from the current text, after which
                // the getter returns null.
                if (string.Equals(day4RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4RainTopText = value;
                UpdateProperty(nameof(Day4RainTopText));
            }
        }

        public string Day5RainTopText
        {
            get { return day5RainTopText; }
            set
            {
                // Case counts: "Nil" and "nil" are different values here.
                if (string.Equals(day5RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5RainTopText = value;
                UpdateProperty(nameof(Day5RainTopText));
            }
        }

        public string Day6RainTopText
        {
            get { return day6RainTopText; }
            set
            {
                if (string.Equals(day6RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The value is stored before the notice, so a handler that reads the whole day
                // sees the new top rain text.
                day6RainTopText = value;
                UpdateProperty(nameof(Day6RainTopText));
            }
        }

        /// <summary>
        /// Like every string here, Day7RainTopText starts as "-" and changes only through this
        /// setter.
        /// </summary>
        public string Day7RainTopText
        {
            get { return day7RainTopText; }
            set
            {
                if (string.Equals(day7RainTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7RainTopText = value;
                UpdateProperty(nameof(Day7RainTopText));
            }
        }

        /// <summary>
        /// The Bottom half of each day's rain pair, set and announced separately from the Top half.
        /// </summary>
        public string Day1RainBottomText
        {
            get { return day1RainBottomText; }
            set
            {
                if (string.Equals(day1RainBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1RainBottomText = value;
                UpdateProperty(nameof(Day1RainBottomText));
            }
        }

        public string Day2RainBottomText
        {
            get { return day2RainBottomText; }
            set
            {
                // Assigning "-" while the field still holds "-" is silent, but assigning it over
                // any other text raises a notice, so listeners see a reset to the placeholder.
                if (string.Equals(day2RainBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2RainBottomText = value;
                UpdateProperty(nameof(Day2RainBottomText));
            }
        }

        public string Day3RainBottomText
        {
            get { return day3RainBottomText; }
            set
            {
                if (string.Equals(day3RainBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3RainBottomText = value;
                // nameof keeps "Day3RainBottomText" in the event matched to this property.
                UpdateProperty(nameof(Day3RainBottomText));
            }
        }

        public string Day4RainBottomText
        {
            get { return day4RainBottomText; }
            set
            {
                // The comparison is by UTF-16 code unit, so text with a precomposed accent and the
                // same text with a combining accent count as different.
                if (string.Equals(day4RainBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4RainBottomText = value;
                UpdateProperty(nameof(Day4RainBottomText));
            }
        }

        /// <summary>
        /// Day5RainBottomText holds whatever text the caller formats; no units or rounding are
        /// applied here.
        /// </summary>
        public string Day5RainBottomText
        {
            get { return day5RainBottomText; }
            set
            {
                if (string.Equals(day5RainBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5RainBottomText = value;
                UpdateProperty(nameof(Day5RainBottomText));
            }
        }

        public string Day6RainBottomText
        {
            get { return day6RainBottomText; }
            set
            {
                if (string.Equals(day6RainBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6RainBottomText = value;
                // Handlers run synchronously and in the order they were attached, all before this
                // setter returns.
                UpdateProperty(nameof(Day6RainBottomText));
            }
        }

        public string Day7RainBottomText
        {
            get { return day7RainBottomText; }
            set
            {
                if (string.Equals(day7RainBottomText, value, StringComparison.Ordinal))
                {
                    // Returning here leaves the field and listeners untouched when the incoming
                    // text matches exactly.
                    return;
                }

                day7RainBottomText = value;
                UpdateProperty(nameof(Day7RainBottomText));
            }
        }

        /// <summary>
        /// Wind values follow the same Top/Bottom split as rain; Day1WindTopText is the Top string
        /// for day 1.
        /// </summary>
        public string Day1WindTopText
        {
            get { return day1WindTopText; }
            set
            {
                if (string.Equals(day1WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1WindTopText = value;
                UpdateProperty(nameof(Day1WindTopText));
            }
        }

        public string Day2WindTopText
        {
            get { return day2WindTopText; }
            set
            {
                if (string.Equals(day2WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Example: stored "-", incoming "NE". The strings differ, so "NE" is stored and
                // the notice names Day2WindTopText.
                day2WindTopText = value;
                UpdateProperty(nameof(Day2WindTopText));
            }
        }

        public string Day3WindTopText
        {
            get { return day3WindTopText; }
            set
            {
                // Direction text is compared exactly, so "ne" counts as a change from "NE".
                if (string.Equals(day3WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3WindTopText = value;
                UpdateProperty(nameof(Day3WindTopText));
            }
        }

        public string Day4WindTopText
        {
            get { return day4WindTopText; }
            set
            {
                // null is allowed and stored as is; the getter then returns null, and any reader
                // must be ready for that.
                if (string.Equals(day4WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4WindTopText = value;
                UpdateProperty(nameof(Day4WindTopText));
            }
        }

        public string Day5WindTopText
        {
            get { return day5WindTopText; }
            set
            {
                if (string.Equals(day5WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5WindTopText = value;
                // Only the property name travels with the notice; the old and new wind text are
                // not included.
                UpdateProperty(nameof(Day5WindTopText));
            }
        }

        public string Day6WindTopText
        {
            get { return day6WindTopText; }
            set
            {
                // A handler that sets Day6WindTopText to a different value re-enters this setter
                // and raises again before the outer call finishes.
                if (string.Equals(day6WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6WindTopText = value;
                UpdateProperty(nameof(Day6WindTopText));
            }
        }

        /// <summary>
        /// Day7WindTopText is independent of Day7WindBottomText: updating one leaves the other's
        /// text and notices untouched.
        /// </summary>
        public string Day7WindTopText
        {
            get { return day7WindTopText; }
            set
            {
                if (string.Equals(day7WindTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7WindTopText = value;
                UpdateProperty(nameof(Day7WindTopText));
            }
        }

        /// <summary>
        /// The Bottom half of the wind pair for each day, kept in its own field with a "-" default.
        /// </summary>
        public string Day1WindBottomText
        {
            get { return day1WindBottomText; }
            set
            {
                if (string.Equals(day1WindBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1WindBottomText = value;
                UpdateProperty(nameof(Day1WindBottomText));
            }
        }

        public string Day2WindBottomText
        {
            get { return day2WindBottomText; }
            set
            {
                // Trailing whitespace matters: "15 km/h" and "15 km/h " differ under ordinal
                // comparison.
                if (string.Equals(day2WindBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2WindBottomText = value;
                UpdateProperty(nameof(Day2WindBottomText));
            }
        }

        public string Day3WindBottomText
        {
            get { return day3WindBottomText; }
            set
            {
                if (string.Equals(day3WindBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3WindBottomText = value;
                // Listeners are called right here, synchronously, with "Day3WindBottomText" as the
                // name.
                UpdateProperty(nameof(Day3WindBottomText));
            }
        }

        public string Day4WindBottomText
        {
            get { return day4WindBottomText; }
            set
            {
                if (string.Equals(day4WindBottomText, value, StringComparison.Ordinal))
                {
                    // No event fires when the text matches, so repeated refreshes with the same
                    // wind data stay free of notices.
                    return;
                }

                day4WindBottomText = value;
                UpdateProperty(nameof(Day4WindBottomText));
            }
        }

        public string Day5WindBottomText
        {
            get { return day5WindBottomText; }
            set
            {
                if (string.Equals(day5WindBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The assignment comes first, so an exception thrown by a handler still leaves the
                // new text in Day5WindBottomText.
                day5WindBottomText = value;
                UpdateProperty(nameof(Day5WindBottomText));
            }
        }

        /// <summary>
        /// Day6WindBottomText reads as "-" until a caller sets it.
        /// </summary>
        public string Day6WindBottomText
        {
            get { return day6WindBottomText; }
            set
            {
                if (string.Equals(day6WindBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6WindBottomText = value;
                UpdateProperty(nameof(Day6WindBottomText));
            }
        }

        public string Day7WindBottomText
        {
            get { return day7WindBottomText; }
            set
            {
                if (string.Equals(day7WindBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7WindBottomText = value;
                // Renaming this property through nameof also changes the name carried by its
                // notice.
                UpdateProperty(nameof(Day7WindBottomText));
            }
        }

        /// <summary>
        /// Sunrise text is stored already formatted. This class does no time parsing, so "6:05" and
        /// "06:05" are different values.
        /// </summary>
        public string Day1SunriseTopText
        {
            get { return day1SunriseTopText; }
            set
            {
                if (string.Equals(day1SunriseTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1SunriseTopText = value;
                UpdateProperty(nameof(Day1SunriseTopText));
            }
        }

        public string Day2SunriseTopText
        {
            get { return day2SunriseTopText; }
            set
            {
                if (string.Equals(day2SunriseTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The text is stored before UpdateProperty, so a handler reading
                // Day2SunriseTopText during the event gets the new time.
                day2SunriseTopText = value;
                UpdateProperty(nameof(Day2SunriseTopText));
            }
        }

        public string Day3SunriseTopText
        {
            get { return day3SunriseTopText; }
            set
            {
                // null over "-" counts as a change; null over null does not.
                if (string.Equals(day3SunriseTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3SunriseTopText = value;
                UpdateProperty(nameof(Day3SunriseTopText));
            }
        }

        public string Day4SunriseTopText
        {
            get { return day4SunriseTopText; }
            set
            {
                // The ordinal test ignores culture, so time text written with different digit
                // characters is compared as raw characters, not as times.
                if (string.Equals(day4SunriseTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4SunriseTopText = value;
                UpdateProperty(nameof(Day4SunriseTopText));
            }
        }

        public string Day5SunriseTopText
        {
            get { return day5SunriseTopText; }
            set
            {
                if (string.Equals(day5SunriseTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5SunriseTopText = value;
                // One assignment gives one notice for Day5SunriseTopText, regardless of other
                // properties changed around it.
                UpdateProperty(nameof(Day5SunriseTopText));
            }
        }

        /// <summary>
        /// The sunrise text of day 6 is unrelated to day 5 or day 7 here; each day's value is set
        /// on its own.
        /// </summary>
        public string Day6SunriseTopText
        {
            get { return day6SunriseTopText; }
            set
            {
                if (string.Equals(day6SunriseTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6SunriseTopText = value;
                UpdateProperty(nameof(Day6SunriseTopText));
            }
        }

        public string Day7SunriseTopText
        {
            get { return day7SunriseTopText; }
            set
            {
                if (string.Equals(day7SunriseTopText, value, StringComparison.Ordinal))
                {
                    // Matching text ends the call here, so nothing downstream runs.
                    return;
                }

                day7SunriseTopText = value;
                UpdateProperty(nameof(Day7SunriseTopText));
            }
        }

        /// <summary>
        /// The Bottom half of the sunrise pair. It changes only through its own setter and never
        /// follows the Top half on its own.
        /// </summary>
        public string Day1SunriseBottomText
        {
            get { return day1SunriseBottomText; }
            set
            {
                if (string.Equals(day1SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1SunriseBottomText = value;
                UpdateProperty(nameof(Day1SunriseBottomText));
            }
        }

        public string Day2SunriseBottomText
        {
            get { return day2SunriseBottomText; }
            set
            {
                // Example: "-" to "" compares strings of length 1 and 0, so string.Equals is false
                // and the empty text is stored with a notice.
                if (string.Equals(day2SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2SunriseBottomText = value;
                UpdateProperty(nameof(Day2SunriseBottomText));
            }
        }

        public string Day3SunriseBottomText
        {
            get { return day3SunriseBottomText; }
            set
            {
                if (string.Equals(day3SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3SunriseBottomText = value;
                // nameof yields "Day3SunriseBottomText", matching the property exactly.
                UpdateProperty(nameof(Day3SunriseBottomText));
            }
        }

        public string Day4SunriseBottomText
        {
            get { return day4SunriseBottomText; }
            set
            {
                // The comparison is case-sensitive: "AM" and "am" count as different.
                if (string.Equals(day4SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4SunriseBottomText = value;
                UpdateProperty(nameof(Day4SunriseBottomText));
            }
        }

        public string Day5SunriseBottomText
        {
            get { return day5SunriseBottomText; }
            set
            {
                if (string.Equals(day5SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5SunriseBottomText = value;
                // Subscribers run inside this call before the setter returns.
                UpdateProperty(nameof(Day5SunriseBottomText));
            }
        }

        /// <summary>
        /// The default is "-", shared with every other text field in the class.
        /// </summary>
        public string Day6SunriseBottomText
        {
            get { return day6SunriseBottomText; }
            set
            {
                if (string.Equals(day6SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6SunriseBottomText = value;
                UpdateProperty(nameof(Day6SunriseBottomText));
            }
        }

        public string Day7SunriseBottomText
        {
            get { return day7SunriseBottomText; }
            set
            {
                if (string.Equals(day7SunriseBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Because the assignment comes first, a handler that rebuilds the whole day from
                // the getters sees this new value.
                day7SunriseBottomText = value;
                UpdateProperty(nameof(Day7SunriseBottomText));
            }
        }

        /// <summary>
        /// Sunset text mirrors sunrise: preformatted strings, "-" by default, and an ordinal change
        /// test.
        /// </summary>
        public string Day1SunsetTopText
        {
            get { return day1SunsetTopText; }
            set
            {
                if (string.Equals(day1SunsetTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1SunsetTopText = value;
                UpdateProperty(nameof(Day1SunsetTopText));
            }
        }

        public string Day2SunsetTopText
        {
            get { return day2SunsetTopText; }
            set
            {
                if (string.Equals(day2SunsetTopText, value, StringComparison.Ordinal))
                {
                    // An exact repeat of the stored sunset text stops here without a notice.
                    return;
                }

                day2SunsetTopText = value;
                UpdateProperty(nameof(Day2SunsetTopText));
            }
        }

        public string Day3SunsetTopText
        {
            get { return day3SunsetTopText; }
            set
            {
                if (string.Equals(day3SunsetTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3SunsetTopText = value;
                // The notice names only Day3SunsetTopText; no other sunset property is reported.
                UpdateProperty(nameof(Day3SunsetTopText));
            }
        }

        public string Day4SunsetTopText
        {
            get { return day4SunsetTopText; }
            set
            {
                // Passing null when the field already holds null matches here and raises nothing.
                if (string.Equals(day4SunsetTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4SunsetTopText = value;
                UpdateProperty(nameof(Day4SunsetTopText));
            }
        }

        public string Day5SunsetTopText
        {
            get { return day5SunsetTopText; }
            set
            {
                // "18:30" and "18.30" differ character by character, so switching separators
                // raises a notice.
                if (string.Equals(day5SunsetTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5SunsetTopText = value;
                UpdateProperty(nameof(Day5SunsetTopText));
            }
        }

        public string Day6SunsetTopText
        {
            get { return day6SunsetTopText; }
            set
            {
                if (string.Equals(day6SunsetTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6SunsetTopText = value;
                // If nothing has subscribed, UpdateProperty finds PropertyChanged null and
                // returns.
                UpdateProperty(nameof(Day6SunsetTopText));
            }
        }

        public string Day7SunsetTopText
        {
            get { return day7SunsetTopText; }
            set
            {
                if (string.Equals(day7SunsetTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // A handler exception propagates out of this setter after Day7SunsetTopText has
                // already been replaced.
                day7SunsetTopText = value;
                UpdateProperty(nameof(Day7SunsetTopText));
            }
        }

        /// <summary>
        /// The Bottom half of the sunset pair, stored and announced independently of the Top half.
        /// </summary>
        public string Day1SunsetBottomText
        {
            get { return day1SunsetBottomText; }
            set
            {
                if (string.Equals(day1SunsetBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1SunsetBottomText = value;
                UpdateProperty(nameof(Day1SunsetBottomText));
            }
        }

        public string Day2SunsetBottomText
        {
            get { return day2SunsetBottomText; }
            set
            {
                if (string.Equals(day2SunsetBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The value is stored first so that the event reports a state listeners can read
                // back.
                day2SunsetBottomText = value;
                UpdateProperty(nameof(Day2SunsetBottomText));
            }
        }

        public string Day3SunsetBottomText
        {
            get { return day3SunsetBottomText; }
            set
            {
                // Leading or trailing spaces make the text a new value under the ordinal test.
                if (string.Equals(day3SunsetBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3SunsetBottomText = value;
                UpdateProperty(nameof(Day3SunsetBottomText));
            }
        }

        public string Day4SunsetBottomText
        {
            get { return day4SunsetBottomText; }
            set
            {
                if (string.Equals(day4SunsetBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4SunsetBottomText = value;
                // A handler that changes Day4SunsetBottomText again triggers a nested notice from
                // inside this call.
                UpdateProperty(nameof(Day4SunsetBottomText));
            }
        }

        /// <summary>
        /// Setting day 5's bottom sunset text does not touch any other day or any Top field.
        /// </summary>
        public string Day5SunsetBottomText
        {
            get { return day5SunsetBottomText; }
            set
            {
                if (string.Equals(day5SunsetBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5SunsetBottomText = value;
                UpdateProperty(nameof(Day5SunsetBottomText));
            }
        }

        public string Day6SunsetBottomText
        {
            get { return day6SunsetBottomText; }
            set
            {
                if (string.Equals(day6SunsetBottomText, value, StringComparison.Ordinal))
                {
                    // A duplicate value ends the call before any assignment.
                    return;
                }

                day6SunsetBottomText = value;
                UpdateProperty(nameof(Day6SunsetBottomText));
            }
        }

        public string Day7SunsetBottomText
        {
            get { return day7SunsetBottomText; }
            set
            {
                if (string.Equals(day7SunsetBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7SunsetBottomText = value;
                // The event carries "Day7SunsetBottomText", produced by nameof.
                UpdateProperty(nameof(Day7SunsetBottomText));
            }
        }

        /// <summary>
        /// UV text for each day. A value such as "8" stays a string, so "8" and "8.0" are separate
        /// values and no scale or range is enforced.
        /// </summary>
        public string Day1UvTopText
        {
            get { return day1UvTopText; }
            set
            {
                if (string.Equals(day1UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1UvTopText = value;
                UpdateProperty(nameof(Day1UvTopText));
            }
        }

        public string Day2UvTopText
        {
            get { return day2UvTopText; }
            set
            {
                // Example: stored "8". Incoming "8" returns here; incoming "9" is stored and
                // raises Day2UvTopText.
                if (string.Equals(day2UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2UvTopText = value;
                UpdateProperty(nameof(Day2UvTopText));
            }
        }

        public string Day3UvTopText
        {
            get { return day3UvTopText; }
            set
            {
                // null is handled by string.Equals without an exception and is stored when it
                // differs.
                if (string.Equals(day3UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3UvTopText = value;
                UpdateProperty(nameof(Day3UvTopText));
            }
        }

        public string Day4UvTopText
        {
            get { return day4UvTopText; }
            set
            {
                if (string.Equals(day4UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4UvTopText = value;
                // Exactly one notice per effective change of Day4UvTopText.
                UpdateProperty(nameof(Day4UvTopText));
            }
        }

        public string Day5UvTopText
        {
            get { return day5UvTopText; }
            set
            {
                // "High" and "high" differ under ordinal comparison.
                if (string.Equals(day5UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5UvTopText = value;
                UpdateProperty(nameof(Day5UvTopText));
            }
        }

        /// <summary>
        /// Until set, Day6UvTopText reads "-".
        /// </summary>
        public string Day6UvTopText
        {
            get { return day6UvTopText; }
            set
            {
                if (string.Equals(day6UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6UvTopText = value;
                UpdateProperty(nameof(Day6UvTopText));
            }
        }

        public string Day7UvTopText
        {
            get { return day7UvTopText; }
            set
            {
                if (string.Equals(day7UvTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7UvTopText = value;
                // Handlers have finished by the time this line returns.
                UpdateProperty(nameof(Day7UvTopText));
            }
        }

        /// <summary>
        /// The Bottom half of the UV pair for each day, with its own "-" default and its own
        /// notice.
        /// </summary>
        public string Day1UvBottomText
        {
            get { return day1UvBottomText; }
            set
            {
                if (string.Equals(day1UvBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1UvBottomText = value;
                UpdateProperty(nameof(Day1UvBottomText));
            }
        }

        public string Day2UvBottomText
        {
            get { return day2UvBottomText; }
            set
            {
                if (string.Equals(day2UvBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Assignment precedes the notice, so handlers see the new UV bottom text.
                day2UvBottomText = value;
                UpdateProperty(nameof(Day2UvBottomText));
            }
        }

        public string Day3UvBottomText
        {
            get { return day3UvBottomText; }
            set
            {
                if (string.Equals(day3UvBottomText, value, StringComparison.Ordinal))
                {
                    // Identical text returns here without touching the field.
                    return;
                }

                day3UvBottomText = value;
                UpdateProperty(nameof(Day3UvBottomText));
            }
        }

        public string Day4UvBottomText
        {
            get { return day4UvBottomText; }
            set
            {
                // The empty string is a distinct value from "-", so blanking the text raises a
                // notice.
                if (string.Equals(day4UvBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4UvBottomText = value;
                UpdateProperty(nameof(Day4UvBottomText));
            }
        }

        public string Day5UvBottomText
        {
            get { return day5UvBottomText; }
            set
            {
                if (string.Equals(day5UvBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5UvBottomText = value;
                // nameof keeps the reported name in step with the property name.
                UpdateProperty(nameof(Day5UvBottomText));
            }
        }

        public string Day6UvBottomText
        {
            get { return day6UvBottomText; }
            set
            {
                if (string.Equals(day6UvBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // If a handler throws, Day6UvBottomText keeps the value just stored.
                day6UvBottomText = value;
                UpdateProperty(nameof(Day6UvBottomText));
            }
        }

        /// <summary>
        /// Day7UvBottomText changes only through this setter and never because Day7UvTopText
        /// changed.
        /// </summary>
        public string Day7UvBottomText
        {
            get { return day7UvBottomText; }
            set
            {
                if (string.Equals(day7UvBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7UvBottomText = value;
                UpdateProperty(nameof(Day7UvBottomText));
            }
        }

        /// <summary>
        /// A single string per day with no Top/Bottom partner. A percentage such as "40%" is stored
        /// as text, so "40%" and "40 %" differ.
        /// </summary>
        public string Day1RainChanceText
        {
            get { return day1RainChanceText; }
            set
            {
                if (string.Equals(day1RainChanceText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1RainChanceText = value;
                UpdateProperty(nameof(Day1RainChanceText));
            }
        }

        public string Day2RainChanceText
        {
            get { return day2RainChanceText; }
            set
            {
                // Example: stored "40%". Incoming "40%" returns here; incoming "45%" is stored and
                // raises Day2RainChanceText.
                if (string.Equals(day2RainChanceText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2RainChanceText = value;
                UpdateProperty(nameof(Day2RainChanceText));
            }
        }

        public string Day3RainChanceText
        {
            get { return day3RainChanceText; }
            set
            {
                if (string.Equals(day3RainChanceText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3RainChanceText = value;
                // The reported name is "Day3RainChanceText", produced by nameof.
                UpdateProperty(nameof(Day3RainChanceText));
            }
        }

        public string Day4RainChanceText
        {
            get { return day4RainChanceText; }
            set
            {
                // null over a stored value is a change; null over null is not.
                if (string.Equals(day4RainChanceText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4RainChanceText = value;
                UpdateProperty(nameof(Day4RainChanceText));
            }
        }

        /// <summary>
        /// Day5RainChanceText is separate from the rain Top/Bottom texts, and changing it does not
        /// touch them.
        /// </summary>
        public string Day5RainChanceText
        {
            get { return day5RainChanceText; }
            set
            {
                if (string.Equals(day5RainChanceText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5RainChanceText = value;
                UpdateProperty(nameof(Day5RainChanceText));
            }
        }

        public string Day6RainChanceText
        {
            get { return day6RainChanceText; }
            set
            {
                if (string.Equals(day6RainChanceText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Storing before notifying lets handlers read the new chance text.
                day6RainChanceText = value;
                UpdateProperty(nameof(Day6RainChanceText));
            }
        }

        public string Day7RainChanceText
        {
            get { return day7RainChanceText; }
            set
            {
                if (string.Equals(day7RainChanceText, value, StringComparison.Ordinal))
                {
                    // The early return means a repeated chance value costs nothing beyond one
                    // string comparison.
                    return;
                }

                day7RainChanceText = value;
                UpdateProperty(nameof(Day7RainChanceText));
            }
        }

        /// <summary>
        /// DayAbbrText for each day is supplied by the caller. Nothing in this class ties day N to
        /// a calendar date, so day 1 shows whatever text was set for it.
        /// </summary>
        public string Day1DayAbbrText
        {
            get { return day1DayAbbrText; }
            set
            {
                if (string.Equals(day1DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1DayAbbrText = value;
                UpdateProperty(nameof(Day1DayAbbrText));
            }
        }

        public string Day2DayAbbrText
        {
            get { return day2DayAbbrText; }
            set
            {
                // Case-sensitive: "Mon" and "MON" are different values.
                if (string.Equals(day2DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2DayAbbrText = value;
                UpdateProperty(nameof(Day2DayAbbrText));
            }
        }

        public string Day3DayAbbrText
        {
            get { return day3DayAbbrText; }
            set
            {
                if (string.Equals(day3DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3DayAbbrText = value;
                // nameof produces "Day3DayAbbrText" for the event.
                UpdateProperty(nameof(Day3DayAbbrText));
            }
        }

        public string Day4DayAbbrText
        {
            get { return day4DayAbbrText; }
            set
            {
                // If two days are given the same text, each setter still raises its own notice,
                // because the guard compares a property only with its own previous value.
                if (string.Equals(day4DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4DayAbbrText = value;
                UpdateProperty(nameof(Day4DayAbbrText));
            }
        }

        /// <summary>
        /// Day5DayAbbrText reads "-" until a caller sets it.
        /// </summary>
        public string Day5DayAbbrText
        {
            get { return day5DayAbbrText; }
            set
            {
                if (string.Equals(day5DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5DayAbbrText = value;
                UpdateProperty(nameof(Day5DayAbbrText));
            }
        }

        public string Day6DayAbbrText
        {
            get { return day6DayAbbrText; }
            set
            {
                if (string.Equals(day6DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // A throwing handler leaves the new text in place, because the assignment already
                // ran.
                day6DayAbbrText = value;
                UpdateProperty(nameof(Day6DayAbbrText));
            }
        }

        public string Day7DayAbbrText
        {
            get { return day7DayAbbrText; }
            set
            {
                if (string.Equals(day7DayAbbrText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7DayAbbrText = value;
                // Listeners run synchronously here before control returns to the caller.
                UpdateProperty(nameof(Day7DayAbbrText));
            }
        }

        /// <summary>
        /// Moon text comes in four strings per day: Top text and description, and Bottom text and
        /// description. Each has its own setter and notice.
        /// </summary>
        public string Day1MoonTopText
        {
            get { return day1MoonTopText; }
            set
            {
                if (string.Equals(day1MoonTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1MoonTopText = value;
                UpdateProperty(nameof(Day1MoonTopText));
            }
        }

        public string Day2MoonTopText
        {
            get { return day2MoonTopText; }
            set
            {
                if (string.Equals(day2MoonTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The text is stored before the notice, so handlers see the new top moon text.
                day2MoonTopText = value;
                UpdateProperty(nameof(Day2MoonTopText));
            }
        }

        public string Day3MoonTopText
        {
            get { return day3MoonTopText; }
            set
            {
                // null is accepted by the comparison and stored when it differs.
                if (string.Equals(day3MoonTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3MoonTopText = value;
                UpdateProperty(nameof(Day3MoonTopText));
            }
        }

        public string Day4MoonTopText
        {
            get { return day4MoonTopText; }
            set
            {
                if (string.Equals(day4MoonTopText, value, StringComparison.Ordinal))
                {
                    // Unchanged text returns here.
                    return;
                }

                day4MoonTopText = value;
                UpdateProperty(nameof(Day4MoonTopText));
            }
        }

        public string Day5MoonTopText
        {
            get { return day5MoonTopText; }
            set
            {
                // Whitespace differences alone make this a change.
                if (string.Equals(day5MoonTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5MoonTopText = value;
                UpdateProperty(nameof(Day5MoonTopText));
            }
        }

        public string Day6MoonTopText
        {
            get { return day6MoonTopText; }
            set
            {
                if (string.Equals(day6MoonTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6MoonTopText = value;
                // One notice per effective change, naming only Day6MoonTopText.
                UpdateProperty(nameof(Day6MoonTopText));
            }
        }

        /// <summary>
        /// Changing Day7MoonTopText does not change Day7MoonTopImageSource; the text and image for
        /// the same slot are set separately.
        /// </summary>
        public string Day7MoonTopText
        {
            get { return day7MoonTopText; }
            set
            {
                if (string.Equals(day7MoonTopText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7MoonTopText = value;
                UpdateProperty(nameof(Day7MoonTopText));
            }
        }

        /// <summary>
        /// The description paired with the Top moon text. The two are separate strings, may be set
        /// in either order, and each raises its own notice.
        /// </summary>
        public string Day1MoonTopDescription
        {
            get { return day1MoonTopDescription; }
            set
            {
                if (string.Equals(day1MoonTopDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1MoonTopDescription = value;
                UpdateProperty(nameof(Day1MoonTopDescription));
            }
        }

        public string Day2MoonTopDescription
        {
            get { return day2MoonTopDescription; }
            set
            {
                if (string.Equals(day2MoonTopDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2MoonTopDescription = value;
                // The event name comes from nameof and matches this property.
                UpdateProperty(nameof(Day2MoonTopDescription));
            }
        }

        public string Day3MoonTopDescription
        {
            get { return day3MoonTopDescription; }
            set
            {
                // Ordinal comparison treats descriptions that differ only in letter case as
                // different.
                if (string.Equals(day3MoonTopDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3MoonTopDescription = value;
                UpdateProperty(nameof(Day3MoonTopDescription));
            }
        }

        public string Day4MoonTopDescription
        {
            get { return day4MoonTopDescription; }
            set
            {
                if (string.Equals(day4MoonTopDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The new description is in the field before any handler runs.
                day4MoonTopDescription = value;
                UpdateProperty(nameof(Day4MoonTopDescription));
            }
        }

        public string Day5MoonTopDescription
        {
            get { return day5MoonTopDescription; }
            set
            {
                if (string.Equals(day5MoonTopDescription, value, StringComparison.Ordinal))
                {
                    // An identical description stops here.
                    return;
                }

                day5MoonTopDescription = value;
                UpdateProperty(nameof(Day5MoonTopDescription));
            }
        }

        public string Day6MoonTopDescription
        {
            get { return day6MoonTopDescription; }
            set
            {
                // "" is a real value distinct from "-", so setting it raises a notice.
                if (string.Equals(day6MoonTopDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6MoonTopDescription = value;
                UpdateProperty(nameof(Day6MoonTopDescription));
            }
        }

        public string Day7MoonTopDescription
        {
            get { return day7MoonTopDescription; }
            set
            {
                if (string.Equals(day7MoonTopDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7MoonTopDescription = value;
                // Handlers complete inside this call.
                UpdateProperty(nameof(Day7MoonTopDescription));
            }
        }

        /// <summary>
        /// The Bottom half of the moon text pair, independent of the Top text and of both
        /// descriptions.
        /// </summary>
        public string Day1MoonBottomText
        {
            get { return day1MoonBottomText; }
            set
            {
                if (string.Equals(day1MoonBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1MoonBottomText = value;
                UpdateProperty(nameof(Day1MoonBottomText));
            }
        }

        public string Day2MoonBottomText
        {
            get { return day2MoonBottomText; }
            set
            {
                // Example: stored "-", incoming "21:40". The strings differ, so "21:40" is stored
                // and Day2MoonBottomText is announced.
                if (string.Equals(day2MoonBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2MoonBottomText = value;
                UpdateProperty(nameof(Day2MoonBottomText));
            }
        }

        public string Day3MoonBottomText
        {
            get { return day3MoonBottomText; }
            set
            {
                if (string.Equals(day3MoonBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3MoonBottomText = value;
                // nameof supplies "Day3MoonBottomText" for the event.
                UpdateProperty(nameof(Day3MoonBottomText));
            }
        }

        public string Day4MoonBottomText
        {
            get { return day4MoonBottomText; }
            set
            {
                // Storing null is allowed whenever the field holds something else.
                if (string.Equals(day4MoonBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4MoonBottomText = value;
                UpdateProperty(nameof(Day4MoonBottomText));
            }
        }

        /// <summary>
        /// Day5MoonBottomText reads "-" until first set.
        /// </summary>
        public string Day5MoonBottomText
        {
            get { return day5MoonBottomText; }
            set
            {
                if (string.Equals(day5MoonBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5MoonBottomText = value;
                UpdateProperty(nameof(Day5MoonBottomText));
            }
        }

        public string Day6MoonBottomText
        {
            get { return day6MoonBottomText; }
            set
            {
                if (string.Equals(day6MoonBottomText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // An exception from a handler leaves this new value stored.
                day6MoonBottomText = value;
                UpdateProperty(nameof(Day6MoonBottomText));
            }
        }

        public string Day7MoonBottomText
        {
            get { return day7MoonBottomText; }
            set
            {
                if (string.Equals(day7MoonBottomText, value, StringComparison.Ordinal))
                {
                    // Matching text ends the call with no notice.
                    return;
                }

                day7MoonBottomText = value;
                UpdateProperty(nameof(Day7MoonBottomText));
            }
        }

        /// <summary>
        /// The description paired with the Bottom moon text, with its own default, setter and
        /// notice.
        /// </summary>
        public string Day1MoonBottomDescription
        {
            get { return day1MoonBottomDescription; }
            set
            {
                if (string.Equals(day1MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1MoonBottomDescription = value;
                UpdateProperty(nameof(Day1MoonBottomDescription));
            }
        }

        public string Day2MoonBottomDescription
        {
            get { return day2MoonBottomDescription; }
            set
            {
                // The comparison is by UTF-16 code unit, so differently composed accented text
                // counts as a change.
                if (string.Equals(day2MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2MoonBottomDescription = value;
                UpdateProperty(nameof(Day2MoonBottomDescription));
            }
        }

        public string Day3MoonBottomDescription
        {
            get { return day3MoonBottomDescription; }
            set
            {
                if (string.Equals(day3MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3MoonBottomDescription = value;
                // The reported name comes from nameof.
                UpdateProperty(nameof(Day3MoonBottomDescription));
            }
        }

        /// <summary>
        /// Setting day 4's bottom description leaves every other moon field untouched.
        /// </summary>
        public string Day4MoonBottomDescription
        {
            get { return day4MoonBottomDescription; }
            set
            {
                if (string.Equals(day4MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4MoonBottomDescription = value;
                UpdateProperty(nameof(Day4MoonBottomDescription));
            }
        }

        public string Day5MoonBottomDescription
        {
            get { return day5MoonBottomDescription; }
            set
            {
                if (string.Equals(day5MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The assignment precedes UpdateProperty, so handlers read the new description.
                day5MoonBottomDescription = value;
                UpdateProperty(nameof(Day5MoonBottomDescription));
            }
        }

        public string Day6MoonBottomDescription
        {
            get { return day6MoonBottomDescription; }
            set
            {
                // A handler that sets Day6MoonBottomDescription to a different value re-enters
                // this setter and raises a nested notice.
                if (string.Equals(day6MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day6MoonBottomDescription = value;
                UpdateProperty(nameof(Day6MoonBottomDescription));
            }
        }

        public string Day7MoonBottomDescription
        {
            get { return day7MoonBottomDescription; }
            set
            {
                if (string.Equals(day7MoonBottomDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7MoonBottomDescription = value;
                // Listeners run synchronously at this call.
                UpdateProperty(nameof(Day7MoonBottomDescription));
            }
        }

        /// <summary>
        /// Holds an ImageSource object rather than a name, so the change test is object.Equals: the
        /// same instance is no change, while two separately created sources count as a change
        /// unless ImageSource's Equals says they match.
        /// </summary>
        public ImageSource Day1MoonTopImageSource
        {
            get { return day1MoonTopImageSource; }
            set
            {
                if (Equals(day1MoonTopImageSource, value))
                {
                    return;
                }

                day1MoonTopImageSource = value;
                UpdateProperty(nameof(Day1MoonTopImageSource));
            }
        }

        public ImageSource Day2MoonTopImageSource
        {
            get { return day2MoonTopImageSource; }
            set
            {
                // Assigning null over the GetWiImage default stores null and raises the event. A
                // second null is then ignored, because object.Equals(null, null) is true.
                if (Equals(day2MoonTopImageSource, value))
                {
                    return;
                }

                day2MoonTopImageSource = value;
                UpdateProperty(nameof(Day2MoonTopImageSource));
            }
        }

        public ImageSource Day3MoonTopImageSource
        {
            // The getter returns the stored object itself, so anything done to that object through
            // the getter happens without a PropertyChanged for Day3MoonTopImageSource.
            get { return day3MoonTopImageSource; }
            set
            {
                if (Equals(day3MoonTopImageSource, value))
                {
                    return;
                }

                day3MoonTopImageSource = value;
                UpdateProperty(nameof(Day3MoonTopImageSource));
            }
        }

        public ImageSource Day4MoonTopImageSource
        {
            get { return day4MoonTopImageSource; }
            set
            {
                if (Equals(day4MoonTopImageSource, value))
                {
                    return;
                }

                day4MoonTopImageSource = value;
                // One notice per accepted change of Day4MoonTopImageSource.
                UpdateProperty(nameof(Day4MoonTopImageSource));
            }
        }

        public ImageSource Day5MoonTopImageSource
        {
            get { return day5MoonTopImageSource; }
            set
            {
                // Whether a fresh GetWiImage("moonset") result counts as equal to the default
                // depends on what that call returns and on how Equals is defined for it; this
                // setter has no other test.
                if (Equals(day5MoonTopImageSource, value))
                {
                    return;
                }

                day5MoonTopImageSource = value;
                UpdateProperty(nameof(Day5MoonTopImageSource));
            }
        }

        public ImageSource Day6MoonTopImageSource
        {
            get { return day6MoonTopImageSource; }
            set
            {
                if (Equals(day6MoonTopImageSource, value))
                {
                    return;
                }

                // The object is stored before the notice, so handlers read the new image source.
                day6MoonTopImageSource = value;
                UpdateProperty(nameof(Day6MoonTopImageSource));
            }
        }

        public ImageSource Day7MoonTopImageSource
        {
            get { return day7MoonTopImageSource; }
            set
            {
                if (Equals(day7MoonTopImageSource, value))
                {
                    // The same reference, or an object Equals accepts as the same, returns here.
                    return;
                }

                day7MoonTopImageSource = value;
                UpdateProperty(nameof(Day7MoonTopImageSource));
            }
        }

        /// <summary>
        /// The bottom moon image for each day: an ImageSource defaulting to GetWiImage("moonrise"),
        /// changed and announced on its own.
        /// </summary>
        public ImageSource Day1MoonBottomImageSource
        {
            get { return day1MoonBottomImageSource; }
            set
            {
                if (Equals(day1MoonBottomImageSource, value))
                {
                    return;
                }

                day1MoonBottomImageSource = value;
                UpdateProperty(nameof(Day1MoonBottomImageSource));
            }
        }

        public ImageSource Day2MoonBottomImageSource
        {
            get { return day2MoonBottomImageSource; }
            set
            {
                if (Equals(day2MoonBottomImageSource, value))
                {
                    return;
                }

                day2MoonBottomImageSource = value;
                // nameof keeps "Day2MoonBottomImageSource" matched to this property.
                UpdateProperty(nameof(Day2MoonBottomImageSource));
            }
        }

        public ImageSource Day3MoonBottomImageSource
        {
            get { return day3MoonBottomImageSource; }
            set
            {
                // Reassigning the instance already held is caught by the reference check in
                // object.Equals.
                if (Equals(day3MoonBottomImageSource, value))
                {
                    return;
                }

                day3MoonBottomImageSource = value;
                UpdateProperty(nameof(Day3MoonBottomImageSource));
            }
        }

        public ImageSource Day4MoonBottomImageSource
        {
            get { return day4MoonBottomImageSource; }
            set
            {
                if (Equals(day4MoonBottomImageSource, value))
                {
                    return;
                }

                // A handler exception leaves the new ImageSource stored.
                day4MoonBottomImageSource = value;
                UpdateProperty(nameof(Day4MoonBottomImageSource));
            }
        }

        /// <summary>
        /// Day5MoonBottomImageSource changes independently of the top image and of the moon texts.
        /// </summary>
        public ImageSource Day5MoonBottomImageSource
        {
            get { return day5MoonBottomImageSource; }
            set
            {
                if (Equals(day5MoonBottomImageSource, value))
                {
                    return;
                }

                day5MoonBottomImageSource = value;
                UpdateProperty(nameof(Day5MoonBottomImageSource));
            }
        }

        public ImageSource Day6MoonBottomImageSource
        {
            get { return day6MoonBottomImageSource; }
            set
            {
                if (Equals(day6MoonBottomImageSource, value))
                {
                    return;
                }

                day6MoonBottomImageSource = value;
                // Subscribers run synchronously before this setter returns.
                UpdateProperty(nameof(Day6MoonBottomImageSource));
            }
        }

        public ImageSource Day7MoonBottomImageSource
        {
            get { return day7MoonBottomImageSource; }
            set
            {
                if (Equals(day7MoonBottomImageSource, value))
                {
                    // An equal source returns here without touching the field.
                    return;
                }

                day7MoonBottomImageSource = value;
                UpdateProperty(nameof(Day7MoonBottomImageSource));
            }
        }

        /// <summary>
        /// Phase text for each day. It is not linked to MoonImageSource or MoonPercentage, so a
        /// caller updating a day's phase sets all three itself.
        /// </summary>
        public string Day1MoonPhaseText
        {
            get { return day1MoonPhaseText; }
            set
            {
                if (string.Equals(day1MoonPhaseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1MoonPhaseText = value;
                UpdateProperty(nameof(Day1MoonPhaseText));
            }
        }

        public string Day2MoonPhaseText
        {
            get { return day2MoonPhaseText; }
            set
            {
                // Case-sensitive: phase text that differs only in case counts as a change.
                if (string.Equals(day2MoonPhaseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2MoonPhaseText = value;
                UpdateProperty(nameof(Day2MoonPhaseText));
            }
        }

        public string Day3MoonPhaseText
        {
            get { return day3MoonPhaseText; }
            set
            {
                if (string.Equals(day3MoonPhaseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3MoonPhaseText = value;
                // The event reports "Day3MoonPhaseText" via nameof.
                UpdateProperty(nameof(Day3MoonPhaseText));
            }
        }

        public string Day4MoonPhaseText
        {
            get { return day4MoonPhaseText; }
            set
            {
                // null is accepted and stored when it differs from the current text.
                if (string.Equals(day4MoonPhaseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4MoonPhaseText = value;
                UpdateProperty(nameof(Day4MoonPhaseText));
            }
        }

        public string Day5MoonPhaseText
        {
            get { return day5MoonPhaseText; }
            set
            {
                if (string.Equals(day5MoonPhaseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The text is stored first, so handlers see the new phase.
                day5MoonPhaseText = value;
                UpdateProperty(nameof(Day5MoonPhaseText));
            }
        }

        public string Day6MoonPhaseText
        {
            get { return day6MoonPhaseText; }
            set
            {
                if (string.Equals(day6MoonPhaseText, value, StringComparison.Ordinal))
                {
                    // Identical phase text stops here.
                    return;
                }

                day6MoonPhaseText = value;
                UpdateProperty(nameof(Day6MoonPhaseText));
            }
        }

        /// <summary>
        /// Day7MoonPhaseText reads "-" until first set.
        /// </summary>
        public string Day7MoonPhaseText
        {
            get { return day7MoonPhaseText; }
            set
            {
                if (string.Equals(day7MoonPhaseText, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7MoonPhaseText = value;
                UpdateProperty(nameof(Day7MoonPhaseText));
            }
        }

        /// <summary>
        /// The percentage is a string, so "50" and "50%" are different values, and nothing checks
        /// that the number lies between 0 and 100.
        /// </summary>
        public string Day1MoonPercentage
        {
            get { return day1MoonPercentage; }
            set
            {
                if (string.Equals(day1MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                day1MoonPercentage = value;
                UpdateProperty(nameof(Day1MoonPercentage));
            }
        }

        public string Day2MoonPercentage
        {
            get { return day2MoonPercentage; }
            set
            {
                // Example: stored "50%". Incoming "50%" returns here; incoming "51%" is stored and
                // Day2MoonPercentage is announced.
                if (string.Equals(day2MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                day2MoonPercentage = value;
                UpdateProperty(nameof(Day2MoonPercentage));
            }
        }

        public string Day3MoonPercentage
        {
            get { return day3MoonPercentage; }
            set
            {
                if (string.Equals(day3MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                day3MoonPercentage = value;
                // nameof provides the event name.
                UpdateProperty(nameof(Day3MoonPercentage));
            }
        }

        public string Day4MoonPercentage
        {
            get { return day4MoonPercentage; }
            set
            {
                // The empty string differs from "-", so setting it raises a notice.
                if (string.Equals(day4MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                day4MoonPercentage = value;
                UpdateProperty(nameof(Day4MoonPercentage));
            }
        }

        public string Day5MoonPercentage
        {
            get { return day5MoonPercentage; }
            set
            {
                // "50%" and "50% " differ because of the trailing space.
                if (string.Equals(day5MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                day5MoonPercentage = value;
                UpdateProperty(nameof(Day5MoonPercentage));
            }
        }

        public string Day6MoonPercentage
        {
            get { return day6MoonPercentage; }
            set
            {
                if (string.Equals(day6MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                // If a handler throws, Day6MoonPercentage already holds the new text.
                day6MoonPercentage = value;
                UpdateProperty(nameof(Day6MoonPercentage));
            }
        }

        public string Day7MoonPercentage
        {
            get { return day7MoonPercentage; }
            set
            {
                if (string.Equals(day7MoonPercentage, value, StringComparison.Ordinal))
                {
                    return;
                }

                day7MoonPercentage = value;
                // Handlers complete inside this call.
                UpdateProperty(nameof(Day7MoonPercentage));
            }
        }

        /// <summary>
        /// The main moon image for each day, defaulting to GetWiImage("moon-waning-crescent-6").
        /// Like the other ImageSource properties it uses object.Equals, so a notice fires only when
        /// that reports the new value as different.
        /// </summary>
        public ImageSource Day1MoonImageSource
        {
            get { return day1MoonImageSource; }
            set
            {
                if (Equals(day1MoonImageSource, value))
                {
                    return;
                }

                day1MoonImageSource = value;
                UpdateProperty(nameof(Day1MoonImageSource));
            }
        }

        public ImageSource Day2MoonImageSource
        {
            get { return day2MoonImageSource; }
            set
            {
                // null over the default is a change; null over null is not.
                if (Equals(day2MoonImageSource, value))
                {
                    return;
                }

                day2MoonImageSource = value;
                UpdateProperty(nameof(Day2MoonImageSource));
            }
        }

        public ImageSource Day3MoonImageSource
        {
            // The getter returns the stored object itself, not a copy made by this class.
            get { return day3MoonImageSource; }
            set
            {
                if (Equals(day3MoonImageSource, value))
                {
                    return;
                }

                day3MoonImageSource = value;
                UpdateProperty(nameof(Day3MoonImageSource));
            }
        }

        public ImageSource Day4MoonImageSource
        {
            get { return day4MoonImageSource; }
            set
            {
                if (Equals(day4MoonImageSource, value))
                {
                    return;
                }

                day4MoonImageSource = value;
                // One notice for each accepted change.
                UpdateProperty(nameof(Day4MoonImageSource));
            }
        }

        public ImageSource Day5MoonImageSource
        {
            get { return day5MoonImageSource; }
            set
            {
                if (Equals(day5MoonImageSource, value))
                {
                    return;
                }

                // The assignment precedes the notice.
                day5MoonImageSource = value;
                UpdateProperty(nameof(Day5MoonImageSource));
            }
        }

        /// <summary>
        /// Day6MoonImageSource is not updated when Day6MoonPhaseText or Day6MoonPercentage change;
        /// each is set separately.
        /// </summary>
        public ImageSource Day6MoonImageSource
        {
            get { return day6MoonImageSource; }
            set
            {
                if (Equals(day6MoonImageSource, value))
                {
                    return;
                }

                day6MoonImageSource = value;
                UpdateProperty(nameof(Day6MoonImageSource));
            }
        }

        public ImageSource Day7MoonImageSource
        {
            get { return day7MoonImageSource; }
            set
            {
                if (Equals(day7MoonImageSource, value))
                {
                    // An equal source ends the call here.
                    return;
                }

                day7MoonImageSource = value;
                UpdateProperty(nameof(Day7MoonImageSource));
            }
        }

        /// <summary>
        /// The single raise point for every setter. It is protected, so a derived class can
        /// announce a name too, for example for a value it computes. The null-conditional reads
        /// PropertyChanged once, so with no subscribers nothing happens and nothing throws.
        /// </summary>
        protected void UpdateProperty(string propertyName)
        {
            // A new PropertyChangedEventArgs is made for each call, and the sender is always this
            // model, so one handler can serve several models and tell them apart by sender.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
