using System;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using Newtonsoft.Json;
using PrileBex.Core;
using PrileBex.Core.Data;
using PrileBex.Core.Helpers;
using PrileBex.Ui.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    public class WeatherJobTests
    {
        static MainViewModel Weather(Page page) =>
            (MainViewModel)((NavigationPage)((MasterDetailPage)page).Detail).CurrentPage.BindingContext;

        [Fact]
        public void APlacesWeatherFromTheServerReachesThePage()
        {
            using var phone = new Phone();
            var page = phone.ShowWeather("Sydney");
            var weather = JsonConvert.DeserializeObject<WillyWeather>(Phone.ServerClient.GetStringAsync($"/api/weather/{Constants.Sydney.Id}").Result);

            // Each of the seven day rows: precis, min, max; and the day's dew point tile.
            foreach (var day in weather.Forecasts.Weather.Days.Take(7).Select(d => d.Entries[0]))
                Assert.Contains($"{day.Precis}\n{day.Min}\n{day.Max}\n", page);
            Assert.Contains($"{weather.Observational.Observations.DewPoint.Temperature}°\nDew Point", page);
            // The hero bar takes the time of day's colour.
            var (color, bar) = phone.OnMain(p => (Weather(p).NavPageColor, ((NavigationPage)((MasterDetailPage)p).Detail).BarBackgroundColor));
            Assert.Equal(Color.FromHex(color), bar);

            // The max tile switches to its alternate texts; a chart switch is kept for the next start.
            var (details, altDetails) = phone.OnMain(p => (Weather(p).Observations.TempMaxBottomText, Weather(p).Observations.TempMaxAlternateBottomText));
            phone.Tap(details);
            Assert.DoesNotContain(details, phone.WaitFor(altDetails));
            phone.Tap("Observed");
            Assert.True(Phone.Until(() => !phone.OnMain(p => Weather(p).ObservedTemperatureVisible)));
            Assert.False(phone.OnMain(_ => FreshMvvm.FreshPageModelResolver.ResolvePageModel<MainViewModel>().BindingContext is MainViewModel next && next.ObservedTemperatureVisible));
        }

        [Fact]
        public void OnResumeRefreshesOnlyOnceItsCacheDurationHasPassed()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            var refreshes = 0;
            FreshMvvm.FreshIOC.Container.Resolve<IMessenger>().Subscribe<PrileBex.Core.Commands.GetFreshWeatherCommand>(this, (sender, command) => refreshes++);
            string Resume(TimeSpan age)
            {
                var stamp = DateTimeOffset.UtcNow.Subtract(age).ToString("O");
                Preferences.Set("LastAccessedTimestamp", stamp);
                phone.OnMain(_ => { Xamarin.Forms.Application.Current.SendResume(); return 0; });
                return stamp;
            }

            // OnResume decides at once: a recent access asks for no refresh and keeps its stamp.
            var recent = Resume(Constants.OnResumeCacheDuration - TimeSpan.FromSeconds(30));
            Assert.Equal(0, refreshes);
            Assert.Equal(recent, Preferences.Get("LastAccessedTimestamp", ""));
            var old = Resume(Constants.OnResumeCacheDuration + TimeSpan.FromSeconds(30));
            Assert.True(Phone.Until(() => DateTimeOffset.Parse(Preferences.Get("LastAccessedTimestamp", "")) > DateTimeOffset.Parse(old).Add(Constants.OnResumeCacheDuration)));
        }

        [Fact]
        public void FailedLoadsSayWhyAndKeepTheShownWeather()
        {
            using var phone = new Phone();
            // Nothing shown yet and a place the server does not know: the message, and the app goes on.
            Assert.True(Phone.Until(() => phone.Output.Contains("Add Location")));
            phone.OnMain(_ => { FreshMvvm.FreshIOC.Container.Resolve<IMessenger>().Send(new PrileBex.Core.Commands.ChangeLocationCommand(999999)); return 0; });
            Assert.True(Phone.Until(() => UserDialogs.Shown.Contains("Toast (Bottom, 4 s): Please try again.")));
            phone.ShowWeather("Sydney");

            // Offline once the stored weather is stale: a pull to refresh keeps it and says it might be old.
            var stored = Constants.StoreCacheDuration;
            try
            {
                Constants.StoreCacheDuration = TimeSpan.Zero;
                phone.OnMain(p => { Connectivity.NetworkAccess = NetworkAccess.None; Weather(p).RefreshWeatherCommand.Execute(null); return 0; });
                Phone.Shows("Toast (Bottom, 4 s): No internet connection. Weather information might be old.");
                Assert.Equal("Sydney", phone.OnMain(p => Weather(p).Location));
            }
            finally
            {
                Constants.StoreCacheDuration = stored;
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void AForecastWithoutMoonPhasesBindsTheRestOfThePage()
        {
            using var phone = new Phone();
            Assert.True(Phone.Until(() => phone.Output.Contains("Add Location")));
            var weather = JsonConvert.DeserializeObject<WillyWeather>(Phone.ServerClient.GetStringAsync($"/api/weather/{Constants.Sydney.Id}").Result);
            weather.Forecasts.Moonphases = null;
            FreshMvvm.FreshIOC.Container.Resolve<PrileBex.Core.Repository.IWeatherRepository>().InsertWeather(new PrileBex.Core.Models.WeatherData
            {
                LocationId = Constants.Sydney.Id, Name = "Sydney", CachedTimestamp = DateTimeOffset.UtcNow, WillyWeatherJson = WillyWeather.ToJson(weather)
            }).Wait();

            phone.ShowWeather("Sydney");
            // The whole page is bound and kept for the next start, and the busy overlay goes.
            Assert.True(Phone.Until(() => Preferences.Get("LastAccessedWeather", "") != "" && !phone.OnMain(p => Weather(p).IsBusy)));
        }

        [Fact]
        public void TheDevicesPositionLoadsItsWeatherOnTheMainThread()
        {
            using var phone = new Phone("-37.81,144.96");
            phone.ShowWeather("Sydney");
            var offMain = new System.Collections.Concurrent.ConcurrentQueue<string>();
            phone.OnMain(p =>
            {
                var main = Environment.CurrentManagedThreadId;
                Weather(p).PropertyChanged += (s, e) => { if (Environment.CurrentManagedThreadId != main) offMain.Enqueue(e.PropertyName); };
                FreshMvvm.FreshIOC.Container.Resolve<IMessenger>().Send(new PrileBex.Core.Commands.ChangeLocationCommand(0));
                return 0;
            });
            phone.WaitFor("Melbourne ----", "7 day weather forecast");
            Assert.True(Phone.Until(() => !phone.OnMain(p => Weather(p).IsBusy)));
            Assert.Empty(offMain);
        }

        [Fact]
        public void ASubscriberSwipesToTheNextAndPreviousSavedPlace()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            phone.Subscribe();
            phone.Tap("Menu");
            phone.WaitFor("Weather", "Feedback");
            phone.Tap("Weather");
            phone.WaitFor("Sydney ----");
            phone.Tap("Sydney");
            phone.WaitFor("Sydney NSW", "Add Location");
            phone.Tap("Add Location");
            phone.WaitFor("Capital Cities");
            phone.Tap("Melbourne");
            phone.WaitFor("Melbourne VIC");
            phone.Tap("Melbourne");
            phone.WaitFor("Melbourne ----", "7 day weather forecast");

            // Sydney came first, Melbourne second: past either end a swipe stays put.
            void Swipe(bool next) => phone.OnMain(p =>
            {
                var swipe = (SwipeView)Find(((NavigationPage)((MasterDetailPage)p).Detail).CurrentPage, e => e is SwipeView);
                ((SwipeItem)(next ? swipe.RightItems : swipe.LeftItems)[0]).OnInvoked();
                return 0;
            });
            Swipe(true);
            Swipe(false);
            phone.WaitFor("Sydney ----", "7 day weather forecast");
            Assert.Equal(Constants.Sydney.Id, Preferences.Get("CurrentLocation", 0L));
            Swipe(false);
            Swipe(true);
            phone.WaitFor("Melbourne ----", "7 day weather forecast");
        }

        [Fact]
        public void MinTileTurnsToTheObservedMinimumAndRainfallShowsItsUnits()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var day = new DateTime(2024, 1, 10);

            Assert.Equal(("14.2°", "Min at 5:30 AM", "13.9°", "Todays min 4:00 AM"),
                WeatherFormatting.GetTemperatureMin(15, day.AddHours(6), 14.2, day.AddHours(5.5), 13.9, day.AddHours(4)));
            Assert.Equal(("15.0°", "Forecast min 6:00 AM", "-", "Todays Min"),
                WeatherFormatting.GetTemperatureMin(15, day.AddHours(6), 0, DateTime.MinValue, 0, DateTime.MinValue));
            Assert.Equal("2.4 mm", WeatherFormatting.GetRainfall(2.4, "mm"));
            Assert.Equal("-", WeatherFormatting.GetRainfall(null, "mm"));
        }

        static Element Find(Element element, Func<Element, bool> match) =>
            match(element) ? element : element.LogicalChildren.Select(c => Find(c, match)).FirstOrDefault(e => e != null);
    }
}
