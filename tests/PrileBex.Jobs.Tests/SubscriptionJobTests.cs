using System.Linq;
using Acr.UserDialogs;
using PrileBex.Core;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace PrileBex.Jobs.Tests
{
    public class SubscriptionJobTests
    {
        // Constants, the local settings and secure storage agree: not subscribed.
        static void AssertUnsubscribed(string stored)
        {
            Assert.False(Constants.IsSubscriptionActive);
            Assert.False(Preferences.Get("IsSubscribed", false));
            Assert.Equal(stored, SecureStorage.GetAsync("SubscriptionActive").Result);
        }

        static Element Find(Element element, System.Func<Element, bool> match) =>
            match(element) ? element : element.LogicalChildren.Select(c => Find(c, match)).FirstOrDefault(e => e != null);

        // A fresh install: add Sydney, show its weather, then Menu > Subscription.
        static void OpenSubscriptionPage(Phone phone)
        {
            phone.ShowWeather("Sydney");
            phone.Tap("Menu");
            phone.WaitFor("Subscription", "Feedback");
            phone.Tap("Subscription");
        }

        [Fact]
        public void UnpaidSubscribeLeavesTheAppUnsubscribed()
        {
            using var phone = new Phone();
            OpenSubscriptionPage(phone);
            phone.WaitFor("Subscribe now", "$0.99/month");

            phone.Tap("Subscribe now");
            Phone.Shows("is not available in the store");
            Phone.Shows("An error has occured subscribing");
            AssertUnsubscribed(null);

            phone.Tap("Restore purchase");
            Phone.Shows("No active subscription found");
            AssertUnsubscribed("False");
        }

        [Fact]
        public void PurchaseTheServerDoesNotVerifyLeavesTheAppUnsubscribed()
        {
            using var phone = new Phone();
            CrossInAppBilling.AddProduct(Constants.SubscriptionProductId, "$1.99");
            OpenSubscriptionPage(phone);
            phone.WaitFor("Subscribe now", "$1.99/month");

            phone.Tap("Subscribe now");
            Phone.Shows("An error has occured subscribing");
            AssertUnsubscribed(null);
        }

        [Fact]
        public void PaidSubscribeSubscribesAndOpensThePlaceSearch()
        {
            using var phone = new Phone();
            Phone.SetStorePaid();
            OpenSubscriptionPage(phone);
            phone.WaitFor("Subscribe now", "$1.99/month");

            UserDialogs.ConfirmAnswer = true;
            phone.Tap("Subscribe now");
            Phone.Shows("Thank you for subscribing");
            UserDialogs.ConfirmAnswer = false;

            Assert.True(Constants.IsSubscriptionActive);
            Assert.True(Preferences.Get("IsSubscribed", false));
            Assert.Equal("True", SecureStorage.GetAsync("SubscriptionActive").Result);

            // "Show me the weather!", then the place search is open: Sydney > Add Location, type a place.
            phone.WaitFor("7 day weather forecast");
            phone.Tap("Sydney");
            phone.WaitFor("Sydney NSW", "Add Location");
            phone.Tap("Add Location");
            phone.WaitFor("[Search locations]", "Capital Cities");
            phone.OnMain(page => ((SearchBar)Find(page.Navigation.ModalStack.Last(), v => v is SearchBar)).Text = "Toowo");
            phone.WaitFor("Toowoomba 4350", "QLD");
        }

        [Fact]
        public void RestoringAPurchaseTheServerVerifiesSubscribes()
        {
            using var phone = new Phone();
            CrossInAppBilling.AddPurchase(Constants.SubscriptionProductId);
            WeatherServer.Program.BillingValid = true;
            OpenSubscriptionPage(phone);
            phone.WaitFor("Restore purchase");

            phone.Tap("Restore purchase");
            Phone.Shows("Thank you for subscribing");
            Assert.True(Constants.IsSubscriptionActive);
            Assert.True(Preferences.Get("IsSubscribed", false));
            Assert.Equal("True", SecureStorage.GetAsync("SubscriptionActive").Result);
        }

        [Fact]
        public void PeriodicCheckRecordsALapse()
        {
            using var phone = new Phone();
            Phone.SetStorePaid();
            OpenSubscriptionPage(phone);
            phone.WaitFor("Subscribe now");
            phone.Tap("Subscribe now");
            Phone.Shows("Thank you for subscribing");

            // A week on, the server no longer verifies the purchase; the next load checks.
            WeatherServer.Program.BillingValid = false;
            SecureStorage.SetAsync("SubscriptionLastChecked", System.DateTime.UtcNow.AddDays(-8).ToString("O")).Wait();
            phone.Tap("Menu");
            phone.WaitFor("Weather", "Feedback");
            phone.Tap("Weather");

            Phone.Shows("your subscription has lapsed");
            Assert.True(Phone.Until(() => !Constants.IsSubscriptionActive));
            AssertUnsubscribed("False");
        }
    }
}
