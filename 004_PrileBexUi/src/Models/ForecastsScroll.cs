/*
 * A settable bag of layout and display values for one item in a forecast scroll view. TemplateType
 * tells which kind of item it is, and the other properties carry its chart entries, text, image,
 * opacity, bounds and sizes.
 */
using System.Collections.Generic;

using Microcharts;

using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    public class ForecastsScroll
    {
        public ForecastsScrollEnum TemplateType { get; set; }
        public Rectangle LayoutBounds { get; set; }
        public IEnumerable<ChartEntry> ChartEntries { get; set; }
        public string Text { get; set; }
        public double Opacity { get; set; }
        public ImageSource ImageSource { get; set; }
        public float MaxValue { get; set; }
        public float MinValue { get; set; }
        public int HeightRequest { get; set; }
        public int WidthRequest { get; set; }
        public int WidthRequestWithPadding { get; set; }
        public double OverlayHeight { get; set; }
    }
}
