/*
 * Chooses a data template for each ForecastsScroll item by switching on its TemplateType. Each
 * case returns the template property with the matching name. An item that is not a
 * ForecastsScroll, or an enum value with no case, gets null. A case whose template property was
 * never assigned also yields null.
 */
using Xamarin.Forms;
using PrileBex.Ui.Models;

namespace PrileBex.Ui.Controls.Templates
{
    public class ScrollingForecastTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MainChartTemplate { get; set; }

        public DataTemplate ActualTemperatureChartTemplate { get; set; }

        public DataTemplate ApparentTemperatureChartTemplate { get; set; }

        public DataTemplate WindChartTemplate { get; set; }

        public DataTemplate RainTemplate { get; set; }

        public DataTemplate PrecisTemplate { get; set; }

        public DataTemplate SunriseSunsetTemplate { get; set; }

        public DataTemplate TimeTemplate { get; set; }

        /// <summary>
        /// The eight cases map one-to-one onto the eight template properties. A new ForecastsScroll
        /// template type needs both a property and a case here; otherwise it falls to default and
        /// gets no template.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not ForecastsScroll scroll)
            {
                return null;
            }

            switch (scroll.TemplateType)
            {
                case ForecastsScrollEnum.MainChart: return MainChartTemplate;
                case ForecastsScrollEnum.ActualTemperatureChart: return ActualTemperatureChartTemplate;
                case ForecastsScrollEnum.ApparentTemperatureChart: return ApparentTemperatureChartTemplate;
                case ForecastsScrollEnum.WindChart: return WindChartTemplate;
                case ForecastsScrollEnum.Rain: return RainTemplate;
                case ForecastsScrollEnum.Precis: return PrecisTemplate;
                case ForecastsScrollEnum.SunriseSunset: return SunriseSunsetTemplate;
                case ForecastsScrollEnum.Time: return TimeTemplate;
                default: return null;
            }
        }
    }
}
