using System;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using FreshMvvm;
using PrileBex.Core.Repository;
using PrileBex.Ui.Models;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    /// <summary>
    /// Saved places: the list, a capital city, search, nearby places, follow my location, moving
    /// and removing, the limits and the error paths, run as the user does.
    /// </summary>
    public class PlacesJobTests
    {
        [Fact]
        public void SubscriberSearchesNearbyFollowsMovesAndRemovesPlaces()
        {
            using var phone = Subscribed("-33.87,151.21");
            phone.Tap("Add Location");
            phone.WaitFor("Search locations");
            Type(phone, "zzz");
            phone.WaitFor("[zzz]", "No locations found");
            Type(phone, "3000");
            while (phone.WaitFor("Melbourne").Contains("Capital Cities")) { }
            phone.Tap("Melbourne");
            phone.WaitFor("Melbourne VIC");
            phone.Tap("Add Location");
            phone.WaitFor("Nearby Locations");
            Assert.Equal("Sydney, Melbourne", Marked(phone, "CapitalCities"));
            phone.Tap("Nearby Locations");
            phone.WaitFor("Bondi Beach 2026", "6.61 km");
            Assert.Equal("Sydney", Marked(phone, "NearbyLocations"));
            // The page appears again, as after coming back to it: the same places are listed once.
            var nearby = Marked(phone, "NearbyLocations", all: true);
            phone.OnMain(page => { var shown = (IPageController)Shown(page); shown.SendDisappearing(); shown.SendAppearing(); return 0; });
            Assert.True(Phone.Until(() => !phone.OnMain(page => ((LocationsNearbyAddViewModel)Shown(page).BindingContext).IsGettingLocations)));
            Assert.Equal(nearby, Marked(phone, "NearbyLocations", all: true));
            phone.Tap("Bondi Beach");
            phone.WaitFor("Bondi Beach NSW");
            phone.Tap("Add Location");
            phone.WaitFor("Follow My Location");
            phone.Tap("Follow My Location");
            AssertSaved("0 Sydney, 1 Melbourne, 2 Bondi Beach, 3 Sydney (follow)");

            Swipe(phone, "Bondi", "↑");
            AssertSaved("0 Sydney, 1 Bondi Beach, 2 Melbourne, 3 Sydney (follow)");
            Swipe(phone, "Melbourne", "✕");
            AssertSaved("0 Sydney, 1 Bondi Beach, 2 Sydney (follow)");
            Swipe(phone, "Sydney", "↓");
            AssertSaved("0 Bondi Beach, 1 Sydney, 2 Sydney (follow)");
            phone.Tap("Bondi Beach");
            phone.WaitFor("Bondi Beach ----", "[Menu]");

            // The phone moves: the follow row is looked up again by its coordinates.
            Environment.SetEnvironmentVariable("ESSENTIALS_GEOLOCATION", "-37.81,144.96");
            phone.Tap("Bondi Beach");
            phone.WaitFor("Bondi Beach NSW", "Sydney NSW", "Melbourne VIC");
            AssertSaved("0 Bondi Beach, 1 Sydney, 2 Melbourne (follow)");
        }

        [Fact]
        public void FreeUserKeepsOnePlaceAndIsOfferedTheSubscription()
        {
            using var phone = new Phone();
            phone.WaitFor("Welcome to PrileBex app!");
            UserDialogs.ClearShown();
            phone.OnMain(page => TapGesture(NavigationPage.GetTitleView(Shown(page))));
            Phone.Shows("Alert: : You must add a location before continuing.");
            phone.Tap("Add Location");
            phone.WaitFor("Capital Cities");
            phone.Tap("Perth");
            phone.WaitFor("Perth WA");
            UserDialogs.ConfirmAnswer = true;
            phone.Tap("Add Location");
            phone.WaitFor("Subscription ----", "Subscribe now");
            Phone.Shows("Confirm: Subscription required: An PrileBex monthly susbcription is required for more than 1 location.");
            AssertSaved("0 Perth");
        }

        [Fact]
        public void RemovingTheOnePlaceShownAfterTheSubscriptionLapsedKeepsTheOthers()
        {
            using var phone = Subscribed(null);
            phone.Tap("Add Location");
            phone.WaitFor("Capital Cities");
            phone.Tap("Melbourne");
            phone.WaitFor("Melbourne VIC");
            PrileBex.Ui.SubscriptionManager.UpdateSubscription(false, DateTime.UtcNow, FreshIOC.Container.Resolve<PrileBex.Ui.ILocalSettings>()).Wait();
            phone.Tap("Sydney");
            phone.WaitFor("Sydney ----", "[Menu]");
            phone.Tap("Sydney");
            Assert.DoesNotContain("Melbourne", phone.WaitFor("Sydney NSW", "Add Location"));
            Swipe(phone, "Sydney", "✕");
            AssertSaved("1 Melbourne");
        }

        [Fact]
        public void SubscriberAddsAPlaceOnceAndNoMoreThanSeven()
        {
            using var phone = Subscribed("-33.87,151.21");
            foreach (var city in new[] { "Sydney", "Canberra", "Melbourne", "Brisbane", "Adelaide", "Perth", "Hobart" })
            {
                phone.Tap("Add Location");
                phone.WaitFor("Capital Cities");
                phone.Tap(city);
                phone.WaitFor("Add Location", city);
            }
            AssertSaved("0 Sydney, 1 Canberra, 2 Melbourne, 3 Brisbane, 4 Adelaide, 5 Perth, 6 Hobart");
            UserDialogs.ClearShown();
            phone.Tap("Add Location");
            Phone.Shows("Alert: Locations limit reached: Up to 7 locations can be added at a time.");
        }

        [Fact]
        public void FollowMyLocationWithoutAPositionAlerts()
        {
            using var phone = Subscribed(null);
            phone.Tap("Add Location");
            phone.WaitFor("Follow My Location");
            UserDialogs.ClearShown();
            phone.Tap("Follow My Location");
            Phone.Shows("Alert: Location service not supported: It looks like your device does not support location services.");
            AssertSaved("0 Sydney");
        }

        [Fact]
        public void NearbyPlacesWithoutThePermissionAskToOpenTheSettings()
        {
            using var phone = Subscribed("denied");
            phone.Tap("Add Location");
            phone.WaitFor("Nearby Locations");
            UserDialogs.ClearShown();
            phone.Tap("Nearby Locations");
            Phone.Shows("Confirm: Location persmission is requied: You have not given PrileBex app access to your location.");
        }

        [Fact]
        public void SearchOnAFailingServerShowsItsToast()
        {
            using var phone = Subscribed(null);
            phone.Tap("Add Location");
            phone.WaitFor("Search locations");
            UserDialogs.ClearShown();
            ServerFails(true);
            try
            {
                Type(phone, "Darw");
                Phone.Shows("Toast (Bottom, 2 s): We were unable to search locations. Please try again");
            }
            finally
            {
                ServerFails(false);
            }
        }

        /// <summary>
        /// A fresh install that saves Sydney, subscribes through Menu > Subscription and comes back
        /// to the saved places.
        /// </summary>
        static Phone Subscribed(string position)
        {
            var phone = new Phone(position);
            phone.ShowWeather("Sydney");
            phone.Subscribe();
            phone.Tap("Menu");
            phone.WaitFor("Weather");
            phone.Tap("Weather");
            phone.WaitFor("[Menu]", "Sydney");
            phone.Tap("Sydney");
            phone.WaitFor("Sydney NSW", "Add Location");
            return phone;
        }

        static Page Shown(Page page)
        {
            if (page.Navigation.ModalStack.Count > 0)
                page = page.Navigation.ModalStack[^1];
            return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
        }

        static void Type(Phone phone, string text) => phone.OnMain(page =>
            ((StackLayout)((ContentPage)Shown(page)).Content).Children.OfType<SearchBar>().Single().Text = text);

        /// <summary>
        /// Swipes the saved place's row and taps one of its actions.
        /// </summary>
        static void Swipe(Phone phone, string row, string action) => phone.OnMain(page =>
        {
            var list = (Xamarin.Forms.ListView)Shown(page).FindByName("LocationsListView");
            var cell = list.TemplatedItems.First(c => ((LocationsModel)c.BindingContext).Forecast.ToString().Contains(row));
            ((IMenuItemController)cell.ContextActions.Single(m => m.Text == action)).Activate();
            return 0;
        });

        /// <summary>
        /// Taps the first view with a tap gesture under the element (the close cross of the bar).
        /// </summary>
        static bool TapGesture(Element element)
        {
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
            {
                tap.SendTapped(view);
                return true;
            }
            return ((IElementController)element).LogicalChildren.Any(TapGesture);
        }

        /// <summary>
        /// The cities of the shown page's list that are marked as saved, or all of them.
        /// </summary>
        static string Marked(Phone phone, string list, bool all = false) => phone.OnMain(page =>
        {
            var model = Shown(page).BindingContext;
            var items = (System.Collections.Generic.IEnumerable<LocationItem>)model.GetType().GetProperty(list).GetValue(model);
            return string.Join(", ", items.Where(x => all || x.Selected).Select(x => x.City));
        });

        static void ServerFails(bool value) =>
            WeatherServer.Program.ApiFails = value;

        /// <summary>
        /// The saved places as the app stores them, by OrderNum: "OrderNum City".
        /// </summary>
        static void AssertSaved(string expected)
        {
            string saved = null;
            Assert.True(Phone.Until(() =>
            {
                var places = FreshIOC.Container.Resolve<ILocationRepository>().GetMyLocations().GetAwaiter().GetResult();
                saved = string.Join(", ", places.Select(x => $"{x.OrderNum} {x.City}{(x.Id == 0 ? " (follow)" : "")}"));
                return saved == expected;
            }), $"Saved: {saved}");
        }
    }
}
