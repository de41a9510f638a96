/*
 * Chooses between two templates by TidesScroll.TemplateType: MainChart and Time map to their
 * properties. Any other item or enum value yields null.
 */
using Xamarin.Forms;
using PrileBex.Ui.Models;

namespace PrileBex.Ui.Controls.Templates
{
    public class ScrollingTidesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MainChartTemplate { get; set; }

        public DataTemplate TimeTemplate { get; set; }

        /// <summary>
        /// An unassigned template property makes its case return null as well.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not TidesScroll scroll)
            {
                return null;
            }

            switch (scroll.TemplateType)
            {
                case TidesScrollEnum.MainChart: return MainChartTemplate;
                case TidesScrollEnum.Time: return TimeTemplate;
                default: return null;
            }
        }
    }
}
