/*
 * Mutable description of one item in a tides scroll. It has a TidesScrollEnum template type plus
 * layout bounds, size requests, opacity, text, an image and chart data.
 */
using System.Collections.Generic;

using Microcharts;

using Xamarin.Forms;

namespace PrileBex.Ui.Models
{
    public class TidesScroll
    {
        public TidesScrollEnum TemplateType { get; set; }
        public Rectangle LayoutBounds { get; set; }
        public IEnumerable<ChartEntry> ChartEntries { get; set; }
        public string Text { get; set; }
        public double Opacity { get; set; }
        public ImageSource ImageSource { get; set; }

        /// <summary>
        /// These have the same types as the MinValue and MaxValue bindables on the chart views.
        /// </summary>
        public float MaxValue { get; set; }
        public float MinValue { get; set; }

        public int HeightRequest { get; set; }
        public int WidthRequest { get; set; }

        public int WidthRequestWithPadding { get; set; }

        public double OverlayHeight { get; set; }
    }
}
