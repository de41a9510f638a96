using System;
using System.Linq;
using System.Text.Json;
using System.Threading;
using FreshMvvm;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    /// <summary>
    /// The 7-day forecast page: a day tapped on the weather page opens it at that day.
    /// </summary>
    public class ForecastJobTests
    {
        [Fact]
        public void TappingDay3OpensTheWeekForecastAtDay3WithTheServersValues()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            var forecasts = JsonDocument.Parse(Phone.ServerClient.GetStringAsync("/api/weather/4950").Result).RootElement.GetProperty("forecasts");
            var days = forecasts.GetProperty("weather").GetProperty("days");
            var day3 = days[2];
            var weather = day3.GetProperty("entries")[0];
            var uv7 = forecasts.GetProperty("uv").GetProperty("days")[6].GetProperty("entries").EnumerateArray().Max(e => e.GetProperty("index").GetDouble());
            Element scrolledTo = null;
            // Hooks the shown page's scroll view once the page is up, before its scroll timer runs.
            FreshIOC.Container.Resolve<IMessenger>().Subscribe<ScrollToForecastDayCommand>(this, (sender, command) => Device.BeginInvokeOnMainThread(() =>
                ((ScrollView)Shown().FindByName("ForecastsScroll")).ScrollToRequested += (s, e) => scrolledTo = e.Element));

            phone.Tap(DateTime.Parse(day3.GetProperty("dateTime").GetString()).DayOfWeek.ToString());

            phone.WaitFor("Week Forecast Sydney", weather.GetProperty("precis").GetString());
            var (shown, min, max, uv, chart) = phone.OnMain(_ =>
            {
                var model = (ForecastViewModel)Shown().BindingContext;
                return (Shown(), model.Forecasts.Day3Min, model.Forecasts.Day3Max, model.Forecasts.Day7UvTopText, model.ForecastChartEntries.Select(e => (long)e.Value));
            });
            Assert.Equal(weather.GetProperty("min").GetInt64().ToString(), min);
            Assert.Equal(weather.GetProperty("max").GetInt64().ToString(), max);
            Assert.StartsWith($"{uv7} ", uv);
            Assert.Equal(days.EnumerateArray().Select(d => d.GetProperty("entries")[0].GetProperty("max").GetInt64()), chart);
            Assert.True(Phone.Until(() => scrolledTo != null));
            Assert.Same(shown.FindByName("Day3Start"), scrolledTo);
        }

        [Fact]
        public void TheCrossAndAPullPastTheTopCloseThePage()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            phone.Tap("Tomorrow");
            phone.WaitFor("Week Forecast Sydney");
            phone.Tap("crossmark");
            phone.WaitFor("[Menu]", "Sydney");

            phone.Tap("Tomorrow");
            phone.WaitFor("Week Forecast Sydney");
            var modals = phone.OnMain(page =>
            {
                var scroll = (IScrollViewController)Shown().FindByName("ForecastsScroll");
                scroll.SetScrolledPosition(0, -100);
                var afterShortPull = page.Navigation.ModalStack.Count;
                scroll.SetScrolledPosition(0, -200);
                return (afterShortPull, page.Navigation.ModalStack.Count);
            });
            Assert.Equal((1, 0), modals);
            phone.WaitFor("[Menu]", "Sydney");
        }

        [Fact]
        public void DataOtherThanAForecastRemovesThePage()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            phone.Tap("Tomorrow");
            phone.WaitFor("Week Forecast Sydney");

            phone.OnMain(_ =>
            {
                ((ForecastViewModel)Shown().BindingContext).Init("no forecast");
                return 0;
            });

            phone.WaitFor("[Menu]", "Sydney");
        }

        /// <summary>
        /// The page in the top modal container.
        /// </summary>
        static Page Shown() =>
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Last()).CurrentPage;
    }
}
