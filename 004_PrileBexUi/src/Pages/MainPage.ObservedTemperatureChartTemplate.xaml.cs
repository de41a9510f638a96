/*
 * Builds a data template that places one observed-temperature chart inside an absolute layout for
 * each bound item. Each grid's position, size and column width come from properties of that item.
 * Its visibility comes instead from the context of ChartAbsoluteLayout. The chart sits in the
 * second column, after a fixed first column.
 */
using System.Linq;
using PrileBex.Ui.Controls;
using PrileBex.Ui.Models;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace PrileBex.Ui.Pages
{
    public partial class MainPage : BasePage
    {
        private DataTemplate CreateObservedTemperatureChartTemplate()
        {
            // The factory runs once for each item, so every item gets its own grid and chart.
            return new DataTemplate(() =>
            {
                var chartGrid = new Grid();
                // nameof supplies only the member name, so this path resolves against the item
                // bound to the template.
                chartGrid.SetBinding(AbsoluteLayout.LayoutBoundsProperty, nameof(ForecastsScroll.LayoutBounds));
                // With All flags, the bound bounds are proportional for position and size alike.
                AbsoluteLayout.SetLayoutFlags(chartGrid, AbsoluteLayoutFlags.All);
                // An explicit source makes this visibility shared by all items.
                chartGrid.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BindingContext.ObservedTemperatureVisible", source: ChartAbsoluteLayout));
                chartGrid.SetBinding(VisualElement.WidthRequestProperty, nameof(ForecastsScroll.WidthRequestWithPadding));

                // This 96-unit column holds no child and only offsets the chart.
                chartGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96) });
                var chartColumn = new ColumnDefinition();
                chartColumn.SetBinding(ColumnDefinition.WidthProperty, nameof(ForecastsScroll.WidthRequest));
                chartGrid.ColumnDefinitions.Add(chartColumn);
                // An Auto row takes its height from the chart's bound HeightRequest.
                chartGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var chartView = new ActualTemperatureChartView();
                Grid.SetRow(chartView, 0);
                Grid.SetColumn(chartView, 1);
                chartView.SetBinding(VisualElement.HeightRequestProperty, nameof(ForecastsScroll.HeightRequest));
                chartView.SetBinding(ActualTemperatureChartView.ItemsSourceProperty, nameof(ForecastsScroll.ChartEntries));
                chartView.SetBinding(ActualTemperatureChartView.MaxValueProperty, nameof(ForecastsScroll.MaxValue));
                chartView.SetBinding(ActualTemperatureChartView.MinValueProperty, nameof(ForecastsScroll.MinValue));
                chartView.SetBinding(VisualElement.WidthRequestProperty, nameof(ForecastsScroll.WidthRequest));
                chartGrid.Children.Add(chartView);

                return chartGrid;
            });
        }
    }
}
