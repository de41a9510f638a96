/*
 * Re-checks a stored subscription against the in-app billing store once the check interval has
 * passed since the last successful check. If the subscription product is not among the returned
 * purchases, it marks the subscription inactive in secure storage and offers to open the
 * subscription page. It also holds the tap handlers for locations and the first forecast day,
 * which log an analytics event before navigating.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Ui.Base;
using FreshMvvm;
using Plugin.InAppBilling;
using Xamarin.Essentials;

namespace PrileBex.Ui.ViewModels
{
  public partial class MainViewModel : BasePageModel
  {
    /// <summary>
    /// The outer catch logs every failure, including a malformed stored timestamp, so callers never
    /// receive an exception.
    /// </summary>
    private async Task CheckSubscriptionActive()
    {
      try
      {
        // Returns early without a subscription: there is none to lapse.
        if (!Constants.IsSubscriptionActive)
          return;

        // Going offline skips the check without touching the timestamp, so a later call tries
        // again.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
          return;

        var lastChecked = await SubscriptionManager.GetSubscriptionLastChecked();
        // The stored value must be a round-trip "O" string; with a one-day interval and a last
        // check at 10:00, the store is queried only after 10:00 the next day.
        if (DateTimeOffset
              .ParseExact(lastChecked, "O", CultureInfo.InvariantCulture)
              .Add(Constants.SubscriptionCheckInterval) < DateTimeOffset.UtcNow)
        {
          var billing = CrossInAppBilling.Current;
          var wasConnected = false;
          try
          {
            wasConnected = await billing.ConnectAsync(ItemType.Subscription);

            // Returning here still runs the finally block, which disconnects.
            if (!wasConnected)
              return;

            var purchases = await billing.GetPurchasesAsync(ItemType.Subscription, _inAppBillingVerifyPurchase);

            // A null purchase list counts as lapsed; only a matching product refreshes the
            // timestamp.
            if (purchases?.Any(x => x.ProductId == Constants.SubscriptionProductId) ?? false)
              await SubscriptionManager.SetSubscriptionLastChecked();
            else
            {
              // The flag is stored as the string "False".
              await SecureStorage.SetAsync("SubscriptionActive", false.ToString());

              var result = await _userDialogs.ConfirmAsync(
                "Oh it looks like your subscription has lapsed 😔 If you cancelled, we would love your feedback. If you think this is an error, please go to the subscription page and restore purchases.",
                "Subscription issue",
                "Go to subscription page",
                "Cancel");

              if (result)
              {
                _appInsights.Debug("MainViewModel", "IAP Subscription lapsed, went to subscriptions page.");
                _messenger.Send(new ChangePageCommand("Subscription"));
              }
              else
                _appInsights.Debug("MainViewModel", "IAP Subscription lapsed, did not go to subscriptions page.");
            }
          }
          catch (InAppBillingPurchaseException e)
          {
            LogException("MainViewModel", "IAP: Could not check if subscription still active", e);
          }
          catch (Exception exc)
          {
            LogException("MainViewModel", "IAP: Could not check if subscription still active", exc);
          }
          finally
          {
            // Disconnect runs on every path, including the early return and both catches.
            await billing.DisconnectAsync();
          }
        }
      }
      catch (Exception e)
      {
        LogException("MainViewModel", "IAP: Could not check if subscription still active", e);
      }
    }

    private async Task ExecuteLocationTappedAsync()
    {
      _appInsights.Track("Weather (locations tapped)");
      // The locations page is shown modally inside its own navigation page.
      await CurrentPage.Navigation.PushModalAsync(new ExtNavigationPage(FreshPageModelResolver.ResolvePageModel<LocationsViewModel>()));
    }

    private async Task ExecuteForecastDay1TappedAsync()
    {
      _appInsights.Track("Weather (day 1 tapped)");
      // Delegates to the shared forecast handler with the first day.
      await ExecuteForecastTappedAsync(Days.Day1);
    }
  }
}
