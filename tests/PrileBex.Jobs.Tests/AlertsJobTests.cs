using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using Plugin.Segmented.Control;
using PrileBex.Core;
using PrileBex.Ui.Pages;
using PrileBex.Ui.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    /// <summary>
    /// Push alerts: a subscriber enables them on the Notifications page and each change of a
    /// place, time or overview reaches the registration the server keeps.
    /// </summary>
    public class AlertsJobTests
    {
        [Fact]
        public void ChangingTheWeekdayPlaceReachesTheServersRegistration()
        {
            using var phone = new Phone();
            var deviceId = EnableAsSubscriber(phone);
            // The start-up registration (App.2) reads the device id under this key.
            Assert.Equal(deviceId, Preferences.Get("DeviceId", ""));

            phone.OnMain(page => Pickers(page)[0].SelectedItem = "Hobart - TAS");
            Assert.Equal("Hobart", Registration(deviceId, r => (string)r["WeekdayCity"] == "Hobart")["WeekdayCity"]);
            phone.OnMain(page => Pickers(page)[2].SelectedItem = "6:30am");
            Assert.Equal("6:30am", Registration(deviceId, r => (string)r["Morning"] == "6:30am")["Morning"]);
            phone.OnMain(page => Segments(page)[1].SelectedSegment = 2);
            var registration = Registration(deviceId, r => (string)r["WeekendOverview"] == "6pm");
            Assert.Equal("TAS", registration["WeekdayState"]);
            Assert.Equal("Off", registration["Evening"]);
        }

        [Fact]
        public void WithoutSubscriptionEnablingOffersTheSubscriptionAndRegistersNothing()
        {
            using var phone = new Phone();
            phone.ShowWeather("Hobart");
            phone.Tap("Menu");
            phone.WaitFor("Notifications");
            phone.Tap("Notifications");
            phone.WaitFor("Enable Notifications");
            UserDialogs.ConfirmAnswer = true;
            phone.Tap("Enable Notifications");
            phone.WaitFor("Subscribe now");
            Assert.Equal("", Preferences.Get("DeviceId", ""));
        }

        [Fact]
        public void ATokenRefreshSendsTheSettingsAgainWithTheNewToken()
        {
            using var phone = new Phone();
            var deviceId = EnableAsSubscriber(phone);
            var oldToken = CrossPushNotification.Current.Token;

            CrossPushNotification.Current.UnregisterForPushNotifications();
            CrossPushNotification.Current.RegisterForPushNotifications().GetAwaiter().GetResult();
            var newToken = CrossPushNotification.Current.Token;

            Assert.NotEqual(oldToken, newToken);
            Assert.Equal(newToken, Registration(deviceId, r => (string)r["Token"] == newToken)["Token"]);
        }

        [Fact]
        public void WithoutInternetTheControlsAreDisabled()
        {
            using var phone = new Phone();
            EnableAsSubscriber(phone);
            try
            {
                phone.OnMain(_ => Connectivity.NetworkAccess = NetworkAccess.None);
                Assert.True(phone.OnMain(page => Pickers(page).Count == 4 && Segments(page).Count == 2
                    && !Pickers(page).Any(p => p.IsEnabled) && !Segments(page).Any(s => s.IsEnabled)));
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        /// <summary>
        /// From a fresh install: adds Hobart, subscribes through the app's own path (the test's
        /// own call makes the store sell it), enables the alerts; returns the device id.
        /// </summary>
        static string EnableAsSubscriber(Phone phone)
        {
            phone.ShowWeather("Hobart");
            phone.Subscribe();
            phone.Tap("Menu");
            phone.WaitFor("Notifications");
            phone.Tap("Notifications");
            phone.WaitFor("Enable Notifications");
            phone.Tap("Enable Notifications");
            phone.WaitFor("Weekday Location");
            return phone.OnMain(page => ((NotificationsViewModel)Page(page).BindingContext).DeviceId);
        }

        static NotificationsPage Page(Page root) => (NotificationsPage)((NavigationPage)((MasterDetailPage)root).Detail).CurrentPage;

        static List<Picker> Pickers(Page root) => Descendants(Page(root)).OfType<Picker>().ToList();

        static List<SegmentedControl> Segments(Page root) => Descendants(Page(root)).OfType<SegmentedControl>().ToList();

        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));

        /// <summary>
        /// The registration the server keeps for the device, once it shows the change.
        /// </summary>
        static JObject Registration(string deviceId, Func<JObject, bool> shows)
        {
            JObject registration = null;
            Phone.Until(() => (registration = WeatherServer.Program.Registrations.TryGetValue(deviceId, out var kept) ? JObject.FromObject(kept) : null) != null && shows(registration));
            return registration ?? new JObject();
        }
    }
}
