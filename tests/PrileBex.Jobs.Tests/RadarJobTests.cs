using System;
using System.IO;
using System.Linq;
using System.Threading;
using FreshMvvm;
using Microsoft.AppCenter.Analytics;
using PrileBex.Core;
using PrileBex.Core.Repository;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    /// <summary>
    /// The radar page: the weather page's "Rain radar" opens the current place's entry on the BoM
    /// site (looked up by postcode on the WeatherServer's /v1/locations) in a modal web view.
    /// </summary>
    public class RadarJobTests
    {
        [Fact]
        public void PlacePostcodeGivesTheRadarUrlThePageShows()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            phone.Tap("Rain radar");
            phone.WaitFor("Rain Radar on BOM Website", "https://weather.bom.gov.au/location/r3gx2f9-sydney");
            Assert.True(FreshIOC.Container.Resolve<IBomRepository>().GetBomLocationsByPostcodeCache("2000").Result.HasValue);

            var console = Console.Out;
            var opened = new StringWriter();
            var synchronized = TextWriter.Synchronized(opened);
            Console.SetOut(synchronized);
            try
            {
                phone.Tap("browser");
                Assert.True(Phone.Until(() =>
                {
                    lock (synchronized)
                        return opened.ToString().Contains("Open in browser (External): https://weather.bom.gov.au/location/r3gx2f9-sydney");
                }));
            }
            finally
            {
                Console.SetOut(console);
            }

            phone.Tap("crossmark");
            phone.WaitFor("Sydney", "[Rain radar]");
            Assert.Equal(0, phone.OnMain(page => page.Navigation.ModalStack.Count));
        }

        [Fact]
        public void PostcodeWithNoRadarPlaceClosesTheModal()
        {
            using var phone = new Phone();
            phone.ShowWeather("Melbourne");
            Analytics.Clear();
            phone.OnMain(page => Constants.CurrentWeatherPostcode = "0001");
            phone.Tap("Rain radar");
            Assert.True(Phone.Until(() => Analytics.TrackedEvents.Any(e => e.Name == "BOM Radar Closed")));
            Assert.True(Phone.Until(() => phone.OnMain(page => page.Navigation.ModalStack.Count) == 0));
        }

        [Fact]
        public void WithoutPostcodeTheClosestPlaceGivesTheRadarUrl()
        {
            using var phone = new Phone();
            phone.ShowWeather("Melbourne");
            phone.OnMain(page => Constants.CurrentWeatherPostcode = "");
            phone.Tap("Rain radar");
            phone.WaitFor("Rain Radar on BOM Website", "https://weather.bom.gov.au/location/r1r0fsn-melbourne");
        }

        [Fact]
        public void WithoutPostcodeOrAnAnswerTheModalClosesOnTheMainThread()
        {
            using var phone = new Phone();
            phone.ShowWeather("Melbourne");
            var main = phone.OnMain(page => { Constants.CurrentWeatherPostcode = ""; return Environment.CurrentManagedThreadId; });
            int? poppedOn = null;
            Xamarin.Forms.Application.Current.ModalPopping += (s, e) => poppedOn = Environment.CurrentManagedThreadId;
            WeatherServer.Program.ApiFails = true;
            try
            {
                phone.Tap("Rain radar");
                Assert.True(Phone.Until(() => poppedOn != null));
            }
            finally
            {
                WeatherServer.Program.ApiFails = false;
            }
            Assert.Equal(main, poppedOn);
        }
    }
}
