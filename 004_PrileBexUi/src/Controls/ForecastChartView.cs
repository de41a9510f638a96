/*
 * A Microcharts waterfall chart control drawn through the ChartView base. The constructor builds
 * the WaterfallChart once. The ItemsSource, MaxValue and MinValue bindable properties then push
 * each new value into that chart through static change callbacks, and the base view repaints when
 * the chart invalidates.
 */
using System.Collections.Generic;

using Microcharts;

using SkiaSharp;

using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class ForecastChartView : ChartView
    {
        /// <summary>
        /// Draws circle markers of size 30 with a margin of 60 on an opaque white background, with
        /// animation turned on.
        /// </summary>
        public ForecastChartView()
        {
            Chart = new WaterfallChart
            {
                PointMode = PointMode.Circle,
                PointSize = 30,
                IsAnimated = true,
                Margin = 60,
                BackgroundColor = SKColors.White,
            };
        }

        /// <summary>
        /// Null by default; its callback swaps the chart's Entries for the new sequence.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ChartEntry>), typeof(ForecastChartView), null, propertyChanged: OnItemsSourceChanged);
        /// <summary>
        /// Defaults to 0, and change callbacks fire only on a real change. The chart's own bounds
        /// therefore stay in place until a value other than 0 is set.
        /// </summary>
        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(float), typeof(ForecastChartView), 0F, propertyChanged: OnMaxValueChanged);
        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(float), typeof(ForecastChartView), 0F, propertyChanged: OnMinValueChanged);

        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChartView view))
            {
                return;
            }

            // The `as` cast turns null, or a value of another type, into null Entries instead of
            // throwing.
            view.Chart.Entries = newvalue as IEnumerable<ChartEntry>;
        }

        private static void OnMaxValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChartView view))
            {
                return;
            }

            // Any value that is not a float is ignored.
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
                // Equal values return early, so no change notification is raised.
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
