using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using PrileBex.Ui.Navigation;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    /// <summary>
    /// The side menu switches the detail page; Share and Feedback open the phone's sheets; the
    /// guide shows the part tapped; About's links open the browser.
    /// </summary>
    public class MenuJobTests
    {
        [Fact]
        public void TheMenuSwitchesTheDetailToEachOfItsPages()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            foreach (var (entry, shows) in new[]
            {
                ("Notifications", "Receive Push Notifications?"),
                ("Subscription", "Subscribe now"),
                ("Guide", "Need some guidance"),
                ("About", "Terms of Use Agreement"),
                ("Weather", "Feels like"),
            })
            {
                phone.Tap("Menu");
                phone.WaitFor("Share PrileBex", "Feedback");
                phone.Tap(entry);
                phone.WaitFor("[Menu]", shows);
            }
        }

        [Fact]
        public void ShareAndFeedbackOpenTheirSheetsAndFeedbackFallsBackToItsAlert()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            var opened = Opened(shown =>
            {
                phone.Tap("Menu");
                phone.WaitFor("Share PrileBex");
                phone.Tap("Share PrileBex");
                phone.Tap("Feedback");
                Assert.True(Phone.Until(() => shown().Contains("Share \"") && shown().Contains("Compose email to")));
                Environment.SetEnvironmentVariable("ESSENTIALS_EMAIL", "none");
                UserDialogs.ClearShown();
                phone.Tap("Feedback");
                Phone.Shows("Please email us at");
                Environment.SetEnvironmentVariable("ESSENTIALS_EMAIL", null);
            });
            Assert.Contains("Share \"Check out PrileBex app!\"", opened);
            Assert.Contains("Compose email to support@forecastapp.example: \"Feedback on PrileBex v. ", opened);
            Assert.Contains(UserDialogs.Shown, s => s.Contains("Please email us at support@forecastapp.example"));
            // Neither entry is a page: the menu stays over the weather.
            Assert.True(phone.OnMain(page => ((MasterDetailPage)page).IsPresented && ((MasterDetailPage)page).Detail == ((CustomNavigationContainer)page).Pages["Weather"]));
        }

        [Fact]
        public void AGuideShowsOnlyItsOwnPart()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            phone.Tap("Menu");
            phone.WaitFor("Share PrileBex");
            phone.Tap("Guide");
            phone.WaitFor("Need some guidance", "Swiping Between Locations");
            phone.Tap("Forecast");
            var page = phone.WaitFor("Forecast ----", "Tap a day to open the week forecast");
            Assert.DoesNotContain("Top Observational Area", page);
            Assert.DoesNotContain("Swiping Between Locations", page);
        }

        [Fact]
        public void AboutShowsTheVersionAndHeroColourAndItsLinksGoToTheBrowser()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            phone.Tap("Menu");
            phone.WaitFor("Share PrileBex");
            phone.Tap("About");
            phone.WaitFor("Version ", "Designed and built", "Acknowledgements");
            Color hero = default, bar = default;
            var opened = Opened(shown =>
            {
                phone.Tap("Privacy Policy");
                // The attributions are pictures: tapped as a finger would.
                hero = phone.OnMain(page =>
                {
                    var about = ((NavigationPage)((MasterDetailPage)page).Detail).CurrentPage;
                    foreach (var image in Under(about).OfType<CachedImage>().Where(i => i.GestureRecognizers.Count > 0))
                        ((TapGestureRecognizer)image.GestureRecognizers[0]).SendTapped(image);
                    bar = ((NavigationPage)((MasterDetailPage)page).Detail).BarBackgroundColor;
                    return ((Grid)Under(about).OfType<Label>().First(l => l.Text?.StartsWith("Version ") == true).Parent).BackgroundColor;
                });
                // The policy and both attributions open in the browser.
                Assert.True(Phone.Until(() => shown().Split("Open in browser").Length > 3));
            });
            Assert.Contains("https://skies.example/privacy-policy.html", opened);
            Assert.Contains("https://www.willyweather.com/terms.html", opened);
            Assert.Contains("http://reg.bom.gov.au/data-access/3rd-party-attribution.shtml", opened);
            // The hero takes the colour of its bar.
            Assert.Equal(bar, hero);
            Assert.NotEqual(Color.Default, hero);
        }

        /// <summary>
        /// What the phone's Share, Email and Browser opened while the action ran; the action is
        /// given what they opened so far.
        /// </summary>
        static string Opened(Action<Func<string>> action)
        {
            var console = Console.Out;
            var opened = new StringWriter();
            var synchronized = TextWriter.Synchronized(opened);
            Console.SetOut(synchronized);
            try
            {
                action(() =>
                {
                    lock (synchronized)
                        return opened.ToString();
                });
            }
            finally
            {
                Console.SetOut(console);
            }
            return opened.ToString();
        }

        static IEnumerable<Element> Under(Element element) =>
            ((IElementController)element).LogicalChildren.Concat(element is ListView list && list.Header is Element header ? new[] { header } : new Element[0])
                .SelectMany(Under).Prepend(element);
    }
}
