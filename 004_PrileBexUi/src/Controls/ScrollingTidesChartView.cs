/*
 * Draws the tides line chart with the same setup as the forecast chart: a spline LineChart with no
 * points, no animation and a transparent background. Bindable ItemsSource, MaxValue and MinValue
 * properties each have a change callback that pushes the new value straight into Chart. This means
 * bindings that call SetValue directly still update the drawing. Both range properties start at
 * 0F, so the chart keeps its own range until a different value arrives.
 */
using System.Collections.Generic;
using Microcharts;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace PrileBex.Ui.Controls
{
    public class ScrollingTidesChartView : ChartView
    {
        public ScrollingTidesChartView()
        {
            // Density above 2.0 doubles the line width. For example, 3.0 gives 6, while 2.0 gives
            // 3.
            Chart = new LineChart()
            {
                LineMode = LineMode.Spline,
                LineSize = DeviceDisplay.MainDisplayInfo.Density > 2.0 ? 6 : 3,
                PointMode = PointMode.None,
                Margin = 20,
                IsAnimated = false,
                BackgroundColor = SkiaSharp.SKColors.Transparent,
            };
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ChartEntry>),
                typeof(ScrollingTidesChartView), null, propertyChanged: OnItemsSourceChanged);

        public IEnumerable<ChartEntry> ItemsSource
        {
            get => (IEnumerable<ChartEntry>)GetValue(ItemsSourceProperty);
            set
            {
                // Comparing sequences this way is by reference for ordinary lists. A new list with
                // identical entries still counts as a change.
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is not ChartView view)
            {
                return;
            }

            // A null or wrongly typed value becomes null through the as cast, and that null is
            // handed to the chart.
            view.Chart.Entries = newvalue as IEnumerable<ChartEntry>;
        }

        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(float),
                typeof(ScrollingTidesChartView), 0F, propertyChanged: OnMaxValueChanged);

        public float MaxValue
        {
            get => (float)GetValue(MaxValueProperty);
            set
            {
                if (MaxValue == value)
                {
                    return;
                }

                SetValue(MaxValueProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnMaxValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is not ChartView view)
            {
                return;
            }

            // Only boxed floats are applied. Anything else leaves the chart's MaxValue as it was.
            if (newvalue is not float value)
            {
                return;
            }

            view.Chart.MaxValue = value;
        }

        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(float),
                typeof(ScrollingTidesChartView), 0F, propertyChanged: OnMinValueChanged);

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
                OnPropertyChanged();
            }
        }

        private static void OnMinValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is not ChartView view)
            {
                return;
            }

            // Non-float values are dropped, keeping the chart's existing MinValue.
            if (newvalue is not float value)
            {
                return;
            }

            view.Chart.MinValue = value;
        }
    }
}
