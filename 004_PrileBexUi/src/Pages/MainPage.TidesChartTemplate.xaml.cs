/*
 * Builds a data template whose items are placed in an AbsoluteLayout through their bound
 * LayoutBounds and each show a scrolling tides chart. Each item becomes a three-column Grid: a
 * fixed 96-unit column, a middle column as wide as the item's WidthRequest, then another fixed
 * 96-unit column. The chart sits in the middle column, and its entries, height, width and value
 * range are bound to the item.
 */
using PrileBex.Ui.Controls;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class MainPage : BasePage
    {
        static DataTemplate CreateTidesScrollTemplate()
        {
            // The factory runs once per templated item, so every item gets its own Grid and chart
            // bound to that item's context.
            return new DataTemplate(() =>
            {
                var root = new Grid();
                root.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "LayoutBounds");
                // With All flags, every LayoutBounds value is proportional, so a bound width of
                // 0.5 means half the parent's width.
                AbsoluteLayout.SetLayoutFlags(root, AbsoluteLayoutFlags.All);
                root.SetBinding(VisualElement.WidthRequestProperty, "WidthRequestWithPadding");

                // Together the two side columns add 192 units beyond the chart column's width.
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96) });

                var chartColumn = new ColumnDefinition();
                chartColumn.SetBinding(ColumnDefinition.WidthProperty, "WidthRequest");
                root.ColumnDefinitions.Add(chartColumn);

                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96) });
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var control = new ScrollingTidesChartView();
                Grid.SetRow(control, 0);
                Grid.SetColumn(control, 1);
                control.SetBinding(VisualElement.HeightRequestProperty, "HeightRequest");
                control.SetBinding(ScrollingTidesChartView.ItemsSourceProperty, "ChartEntries");
                control.SetBinding(ScrollingTidesChartView.MaxValueProperty, "MaxValue");
                control.SetBinding(ScrollingTidesChartView.MinValueProperty, "MinValue");
                control.SetBinding(VisualElement.WidthRequestProperty, "WidthRequest");
                root.Children.Add(control);

                return root;
            });
        }
    }
}
