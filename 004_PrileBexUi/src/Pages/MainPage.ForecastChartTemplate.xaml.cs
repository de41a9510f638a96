/*
 * Builds in code a chart layout for an AbsoluteLayout: a three-column grid with a scrolling
 * forecast chart in the middle column, and its sizes and chart data bound by property name to the
 * binding context.
 */
using PrileBex.Ui.Controls;
using PrileBex.Ui.Models;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class MainPage : BasePage
    {
        private object LoadForecastsScrollTemplate()
        {
            var grid = new Grid();
            grid.SetBinding(AbsoluteLayout.LayoutBoundsProperty, nameof(ForecastsScroll.LayoutBounds));
            // With All flags, every part of the bound bounds is read as a proportion of the parent
            // layout.
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);
            grid.SetBinding(VisualElement.WidthRequestProperty, nameof(ForecastsScroll.WidthRequestWithPadding));

            // Fixed 96-unit columns sit on both sides of the chart column.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96) });
            var chartColumn = new ColumnDefinition();
            chartColumn.SetBinding(ColumnDefinition.WidthProperty, nameof(ForecastsScroll.WidthRequest));
            grid.ColumnDefinitions.Add(chartColumn);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96) });

            // The single Auto row takes its height from the chart's bound HeightRequest.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var chartView = new ScrollingForecastChartView();
            Grid.SetRow(chartView, 0);
            Grid.SetColumn(chartView, 1);
            chartView.SetBinding(VisualElement.HeightRequestProperty, nameof(ForecastsScroll.HeightRequest));
            chartView.SetBinding(ScrollingForecastChartView.ItemsSourceProperty, nameof(ForecastsScroll.ChartEntries));
            chartView.SetBinding(ScrollingForecastChartView.MaxValueProperty, nameof(ForecastsScroll.MaxValue));
            chartView.SetBinding(ScrollingForecastChartView.MinValueProperty, nameof(ForecastsScroll.MinValue));
            // The chart width uses the same binding as the middle column, so the chart fills that
            // column.
            chartView.SetBinding(VisualElement.WidthRequestProperty, nameof(ForecastsScroll.WidthRequest));
            grid.Children.Add(chartView);

            return grid;
        }
    }
}
