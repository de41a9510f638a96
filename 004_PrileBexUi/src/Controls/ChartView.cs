/*
 * A SkiaSharp canvas view that paints one Microcharts Chart held in a bindable property. Setting
 * Chart runs OnChartChanged, which swaps the cached field and the invalidation subscription, then
 * requests a repaint. Each PaintSurface pass draws the cached chart at the surface's pixel size.
 */
using Microcharts;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Xamarin.Forms;

namespace PrileBex.Ui.Controls
{
    public class ChartView : SKCanvasView
    {
        /// <summary>
        /// Subscription to the current chart's invalidation; it is disposed before a new chart is
        /// taken.
        /// </summary>
        private InvalidatedWeakEventHandler<ChartView> _handler;
        private Chart _chart;

        public ChartView()
        {
            BackgroundColor = Color.Transparent;
            PaintSurface += OnPaintCanvas;
        }

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set
            {
                if (Equals(_chart, value))
                {
                    return;
                }

                SetValue(ChartProperty, value);
                OnPropertyChanged(nameof(Chart));
            }
        }

        private static void OnChartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ChartView view))
            {
                return;
            }

            // The old subscription is removed first, so a replaced chart can no longer trigger
            // repaints of this view.
            if (view._chart != null)
            {
                view._handler.Dispose();
                view._handler = null;
            }

            view._chart = newValue as Chart;
            view.InvalidateSurface();

            if (view._chart != null)
            {
                view._handler = view._chart
                    .ObserveInvalidate<ChartView>(view, v => v.InvalidateSurface());
            }
        }

        private void OnPaintCanvas(object sender, SKPaintSurfaceEventArgs e)
        {
            // With no chart, the canvas is cleared to transparent.
            if (_chart != null)
            {
                _chart.Draw(e.Surface.Canvas, e.Info.Width, e.Info.Height);
            }
            else
            {
                e.Surface.Canvas.Clear(SKColors.Transparent);
            }
        }

        private static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null, propertyChanged: OnChartChanged);
    }
}
