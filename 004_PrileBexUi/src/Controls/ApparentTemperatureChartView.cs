/*
 * A spline line chart control built on ChartView, with the same configuration and wiring as the
 * actual-temperature view. Its constructor creates one LineChart. The ItemsSource, MaxValue and
 * MinValue bindable properties push each new value into that chart through static callbacks, and
 * the base class redraws when the chart signals invalidation. Nothing is read back from the chart
 * into the properties.
 */
using System.Collections.Generic;

using Microcharts;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class ApparentTemperatureChartView : ChartView
    {
        /// <summary>
        /// A screen density above 2, such as 3, doubles the line width to 4; a density of 2 or less
        /// keeps it at 2. Points are hidden, the fill under the line has zero alpha, the background
        /// is transparent and animation is disabled.
        /// </summary>
        public ApparentTemperatureChartView()
        {
            var info = DeviceDisplay.MainDisplayInfo;
            Chart = new LineChart
            {
                LineMode = LineMode.Spline,
                LineSize = info.Density > 2 ? 4 : 2,
                PointMode = PointMode.None,
                Margin = 20,
                IsAnimated = false,
                BackgroundColor = SkiaSharp.SKColors.Transparent,
                LineAreaAlpha = 0
            };
        }

        /// <summary>
        /// Null by default; the callback hands the new sequence straight to Chart.Entries.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ChartEntry>), typeof(ApparentTemperatureChartView), null, propertyChanged: OnItemsSourceChanged);
        
        /// <summary>
        /// The 0 default means the callbacks stay idle until a different value arrives, so the
        /// chart's existing MinValue and MaxValue are left alone until then.
        /// </summary>
        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(float), typeof(ApparentTemperatureChartView), 0F, propertyChanged: OnMaxValueChanged);
        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(float), typeof(ApparentTemperatureChartView), 0F, propertyChanged: OnMinValueChanged);

        /// <summary>
        /// Because of the `as` cast, null or a sequence of another type results in null Entries
        /// instead of an exception.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChartView view))
            {
                return;
            }

            view.Chart.Entries = newvalue as IEnumerable<ChartEntry>;
        }

        private static void OnMaxValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChartView view))
            {
                return;
            }

            // Non-float values are ignored and the chart keeps its previous MaxValue.
            if (newvalue is float newval)
            {
                view.Chart.MaxValue = newval;
            }
        }

        private static void OnMinValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChartView view))
            {
                return;
            }

            if (newvalue is float newval)
            {
                view.Chart.MinValue = newval;
            }
        }

        public IEnumerable<ChartEntry> ItemsSource
        {
            get => (IEnumerable<ChartEntry>)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        public float MaxValue
        {
            get => (float)GetValue(MaxValueProperty);
            set
            {
                // An unchanged value returns before SetValue, so no notification is raised.
                if (MaxValue == value)
                {
                    return;
                }

                SetValue(MaxValueProperty, value);
                OnPropertyChanged(nameof(MaxValue));
            }
        }
        public float MinValue
        {
            get => (float)GetValue(MinValueProperty);
            set
            {
                if (MinValue == value)
                {
                    return;
                }

                SetValue(MinValueProperty, value);
                OnPropertyChanged(nameof(MinValue));
            }
        }
    }
}
