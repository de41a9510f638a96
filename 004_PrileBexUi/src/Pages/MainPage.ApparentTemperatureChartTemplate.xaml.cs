/*
 * Builds the view that hosts the apparent temperature chart: a two-column grid whose size and
 * placement, and the chart's data and scale, come from bindings. Visibility follows a flag on the
 * chart layout's binding context, and the method returns the grid for its caller to add.
 */
using PrileBex.Ui.Controls;
using PrileBex.Ui.Models;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class MainPage : BasePage
    {
        private View CreateApparentTemperatureChart()
        {
            var chartGrid = new Grid();
            // nameof supplies only the property name, so the path resolves against the grid's
            // inherited binding context at runtime.
            chartGrid.SetBinding(AbsoluteLayout.LayoutBoundsProperty, nameof(ForecastsScroll.LayoutBounds));
            // With All flags, every bound bounds value is read as proportional to the parent
            // layout.
            AbsoluteLayout.SetLayoutFlags(chartGrid, AbsoluteLayoutFlags.All);
            // An explicit source makes visibility follow the chart layout's context rather than
            // the grid's.
            chartGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ApparentTemperatureVisible", source: ChartAbsoluteLayout));
            chartGrid.SetBinding(VisualElement.WidthRequestProperty, nameof(ForecastsScroll.WidthRequestWithPadding));

            // The fixed 96-unit first column stays empty and offsets the chart, which sits in
            // column 1.
            chartGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96) });
            var chartColumn = new ColumnDefinition();
            chartColumn.SetBinding(ColumnDefinition.WidthProperty, nameof(ForecastsScroll.WidthRequest));
            chartGrid.ColumnDefinitions.Add(chartColumn);
            chartGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var actualTemperatureChartView = new ActualTemperatureChartView();
            Grid.SetRow(actualTemperatureChartView, 0);
            Grid.SetColumn(actualTemperatureChartView, 1);
            actualTemperatureChartView.SetBinding(VisualElement.HeightRequestProperty, nameof(ForecastsScroll.HeightRequest));
            actualTemperatureChartView.SetBinding(ActualTemperatureChartView.ItemsSourceProperty, nameof(ForecastsScroll.ChartEntries));
            actualTemperatureChartView.SetBinding(ActualTemperatureChartView.MaxValueProperty, nameof(ForecastsScroll.MaxValue));
            actualTemperatureChartView.SetBinding(ActualTemperatureChartView.MinValueProperty, nameof(ForecastsScroll.MinValue));
            actualTemperatureChartView.SetBinding(VisualElement.WidthRequestProperty, nameof(ForecastsScroll.WidthRequest));
            chartGrid.Children.Add(actualTemperatureChartView);

            return chartGrid;
        }
    }
}
