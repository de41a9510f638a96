using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using PrileBex.Core.Data;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    public class WarningsJobTests
    {
        [Fact]
        public void StateWarningsReachTheListAndOneHtmlTheDetailPage()
        {
            using var phone = OpenWarnings("Sydney");
            phone.WaitFor("Warnings New South Wales", "Severe Thunderstorm Warning for Metropolitan Sydney", "Marine Wind Warning");
            // The modal asked the activity for a black system navigation bar.
            Assert.Equal(unchecked((int)0xff000000), phone.OnMain(_ => Android.App.ActivityStack.Top.Window.NavigationBarColor.ToArgb));
            phone.Tap("Marine Wind Warning for the Hunter Coast");
            phone.WaitFor("Marine Wind Warning for the Hunter Coast ----");

            var browser = new StringWriter();
            var (html, linkCancelled) = phone.OnMain(main =>
            {
                var webView = Modal(main).CurrentPage.FindByName<WebView>("WebViewControl");
                var link = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "https://127.0.0.1/warnings/NSW-MWW");
                var console = Console.Out;
                Console.SetOut(TextWriter.Synchronized(browser));
                ((IWebViewController)webView).SendNavigating(link);
                Console.SetOut(console);
                return (((HtmlWebViewSource)webView.Source).Html, link.Cancel);
            });
            Assert.Contains("<p>Strong wind warning for the Hunter coast. Winds southerly 25 to 30 knots.</p>", html);
            Assert.True(linkCancelled);
            Assert.Contains("https://127.0.0.1/warnings/NSW-MWW", browser.ToString());
        }

        [Fact]
        public void AStateWithoutWarningsShowsNone()
        {
            using var phone = OpenWarnings("Adelaide");
            var page = phone.WaitFor("Warnings South Australia", "There are currently no warnings issued.");
            Assert.DoesNotContain("Warning for", page);
        }

        [Fact]
        public async Task CachedWarningsShowUntilStaleThenRefreshFetchesAndCloseGoesBack()
        {
            using var phone = new Phone();
            phone.ShowWeather("Sydney");
            var repository = FreshIOC.Container.Resolve<IWarningsRepository>();
            await repository.InsertWarning(Cached(DateTimeOffset.UtcNow));
            phone.Tap("Warnings");
            phone.WaitFor("Warnings New South Wales", "Cached Flood Warning");

            // Older than WarningsCacheDuration: pulling to refresh asks the server again.
            await repository.InsertWarning(Cached(DateTimeOffset.UtcNow.AddMinutes(-3)));
            phone.OnMain(main => Pull(Modal(main).RootPage));
            var page = phone.WaitFor("Severe Thunderstorm Warning for Metropolitan Sydney");
            Assert.DoesNotContain("Cached Flood Warning", page);

            phone.Tap("crossmark");
            phone.WaitFor("[Menu] [Warnings]", "Sydney");
            Assert.Empty(phone.OnMain(main => main.Navigation.ModalStack));
        }

        static Phone OpenWarnings(string place)
        {
            var phone = new Phone();
            phone.ShowWeather(place);
            phone.Tap("Warnings");
            return phone;
        }

        static WarningData Cached(DateTimeOffset when) => new WarningData
        {
            State = "NSW",
            CachedTimestamp = when,
            WillyWarningsJson = WillyWarning.ToJson(new List<WillyWarning>
            {
                new WillyWarning { Name = "Cached Flood Warning", WarningType = new WarningType { Name = "Flood Warning" }, Content = new WarningContent { Html = "<p>cached</p>" } }
            })
        };

        static NavigationPage Modal(Page main) => (NavigationPage)main.Navigation.ModalStack.Last();

        static int Pull(Page warnings)
        {
            var list = ((StackLayout)((ContentPage)warnings).Content).Children.OfType<ListView>().Single();
            ((IListViewController)list).SendRefreshing();
            return 0;
        }
    }
}
