/*
 * Binds the day-five controls of the forecast page to view-model data in code rather than in XAML.
 * Each binding path is built from nameof, so a renamed model member fails at compile time, but the
 * path is still resolved at run time against the page's BindingContext. Most paths go through the
 * view model's Forecasts object. The rain, wind, sunrise and sunset icons bind straight to
 * view-model properties instead.
 */
using PrileBex.Ui.Models;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    public partial class ForecastPage : BasePage
    {

#region VM Register Bindings

        /// <summary>
        /// No binding sets a Source, so each one follows whatever BindingContext the page holds and
        /// updates when it changes. Every control referenced here must already exist when this
        /// runs. The precis label binds FormattedTextProperty, not TextProperty, so
        /// Day5RegionPrecisForecast has to supply formatted text.
        /// </summary>
        public void RegisterBindings()
        {

            //First Tab Day 5

            //Min
            Day5MinLabel.SetBinding(Label.TextProperty, new Binding {Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5Min)});

            //Max
            Day5MaxLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5Max) });

            //Precis Forecast
            Day5PrecisForecastLabel.SetBinding(Label.FormattedTextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5RegionPrecisForecast) });

            //Rain 
            Day5RainImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.RainForecastImageSource) });

            // The rain icon comes from the view model, but its two text lines come from Forecasts.
            // If Forecasts is null, these labels fall back to their default value rather than
            // throwing.
            Day5RainTopLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5RainTopText) });

            Day5RainBottomLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5RainBottomText) });

            //Wind 
            Day5WindImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.WindyImageSource) });

            // The wind texts follow the same split as rain: icon from the view model, top and
            // bottom lines from Forecasts.
            Day5WindTopLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5WindTopText) });

            Day5WindBottomLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5WindBottomText) });

            //Sunrise 
            Day5SunriseImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.SunriseImageSource) });

            // Sunrise pairs a view-model icon with day-specific text from Forecasts.
            Day5SunriseTopLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5SunriseTopText) });

            Day5SunriseBottomLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5SunriseBottomText) });

            //Sunset 
            Day5SunsetImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.SunsetImageSource) });

            // Sunset uses the same arrangement as sunrise.
            Day5SunsetTopLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5SunsetTopText) });

            Day5SunsetBottomLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5SunsetBottomText) });

            //Moon Phases Top
            Day5MoonRiseImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonTopImageSource) });

            // The MoonRise controls take the Top members of the model. Their icon is day-specific,
            // unlike the sun and weather icons above.
            Day5MoonRiseTopLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonTopText) });

            Day5MoonRiseBottomLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonTopDescription) });

            //Moon Phases Bottom
            Day5MoonSetImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonBottomImageSource) });

            // The MoonSet controls take the Bottom members, mirroring the MoonRise group.
            Day5MoonSetTopLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonBottomText) });

            Day5MoonSetBottomLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonBottomDescription) });

            //Moon Phases Icon and Text
            Day5MoonImageSource.SetBinding(Image.SourceProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonImageSource) });

            // The phase icon and text are a separate group from the rise and set rows.
            Day5MoonPhaseLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonPhaseText) });

            // The percentage is shown exactly as the model provides it. No StringFormat or
            // converter is applied here, so any symbol or rounding must come from
            // Day5MoonPercentage itself.
            Day5MoonPercentageLabel.SetBinding(Label.TextProperty, new Binding { Path = nameof(ForecastViewModel.Forecasts) + "." + nameof(ForecastsModel.Day5MoonPercentage) });
        }



#endregion

    }
}
