/*
 * View model for the subscription page: it shows a monthly price and platform-specific terms, and
 * lets the user buy, restore or manage a subscription through Plugin.InAppBilling. A shared static
 * lock ensures that only one billing session is open at a time: each billing call connects, does
 * its work, then disconnects in a finally block while the lock is still held. Init checks the
 * stored subscription state, and every appearance of the view tries to fetch the localized price
 * once. Purchase and restore results update IsSubscribed, set a preference and send a
 * ChangeSubscriptionCommand through the messenger. A single reused ToastConfig carries every error
 * toast.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Helpers;
using PrileBex.Core.Services;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public class SubscriptionViewModel : BasePageModel
    {
        /// <summary>
        /// The lock is static, so it is shared by every instance of this view model.
        /// Connect/disconnect sessions from price lookup, purchase and restore therefore run one
        /// after another, never overlapping.
        /// </summary>
        static readonly AsyncLock IapConnectLock = new AsyncLock();
        readonly LocalSettings _localSettings;
        readonly IInAppBillingVerifyPurchase _inAppBillingVerifyPurchase;
        readonly IMessenger _messenger;
        readonly IUserDialogs _userDialogs;
        readonly IAppInsights _appInsights;
        /// <summary>
        /// The placeholder receives a price string, for example "$0.99" becomes "$0.99/month".
        /// </summary>
        const string SubscriptionCostTemplate = "{0}/month";
        const string SubscriptionDescriptionIos =
            "Information about the PrileBex Premium Subscription:\n\n" +
            "• Payment will be charged to your iTunes account at confirmation of purchase.\n\n" +
            "• You can cancel your subscription at any time, manage and turn off auto-renewal by going to your Account Settings in the App Store after purchase.\n\n" +
            "• Your subscription will automatically renew unless auto-renew is turned off at least 24-hours before the end of the current subscription period.\n\n" +
            "• Your account will be charged for renewal within 24-hours prior to the end of the current subscription period. Automatic renewals will cost the same price you were originally charged for the subscription.\n\n" +
            "• Any unused portion of a free trial period, if offered, will be forfeited when you purchase a subscription to PrileBex Premium, where applicable.";
        const string SubscriptionDescriptionAndroid =
            "Information about the PrileBex Premium Subscription:\n\n" +
            "• The premium subscription, once purchased, is auto-renewed every month.\n\n" +
            "• You can cancel your subscription at any time, manage and turn off auto-renewal.\n\n" +
            "• Your subscription will automatically renew unless auto-renew is turned off at least 24-hours before the end of the current subscription period.\n\n" +
            "• Your account will be charged for renewal within 24-hours prior to the end of the current subscription period. Automatic renewals will cost the same price you were originally charged for the subscription.\n\n" +
            "• Any unused portion of a free trial period, if offered, will be forfeited when you purchase a subscription to PrileBex Premium, where applicable.";
        /// <summary>
        /// This is set to true just before the price lookup starts, not after it succeeds. Each
        /// instance therefore makes at most one lookup attempt that gets past the guard.
        /// </summary>
        bool _subscriptionCostAcquired;
        string subscriptionCost;
        bool hasInternetAccess;
        bool isSubscribed;
        /// <summary>
        /// One config object is shared by all error toasts; each caller overwrites Message
        /// immediately before calling Toast.
        /// </summary>
        readonly ToastConfig _toastConfig;

        public Color TintColor { get; set; }

        [SuppressMessage("ReSharper", "SA1013", Justification = "Senseless flagging.")]
        [SuppressMessage("ReSharper", "SA1009", Justification = "Senseless flagging.")]
        public SubscriptionViewModel(
            LocalSettings localSettings,
            IInAppBillingVerifyPurchase inAppBillingVerifyPurchase,
            IMessenger messenger,
            IUserDialogs userDialogs,
            IAppInsights appInsights)
            : base(appInsights)
        {
            // The tint comes from the app-wide bar background colour once at construction, so
            // later changes to that colour are not picked up.
            TintColor = App.BarBackgroundColor;
            
            // The colours are looked up by key in the application resources. The cast fails if
            // either key is missing or is not a Color.
            _toastConfig = new ToastConfig("An error has occured")
            {
                Duration = Constants.ErrorToastDuration,
                MessageTextColor = (Color)Application.Current.Resources["ColorWhite"],
                BackgroundColor = (Color)Application.Current.Resources["ColorRed"],
                Position = ToastPosition.Bottom
            };

            _localSettings = localSettings;
            _inAppBillingVerifyPurchase = inAppBillingVerifyPurchase;
            _messenger = messenger;
            _userDialogs = userDialogs;
            _appInsights = appInsights;
            Title = "Subscription";

            // Only iOS gets the iOS text; every other runtime platform falls through to the
            // Android text.
            SubscriptionDescription = string.Equals(Device.RuntimePlatform, Device.iOS, StringComparison.Ordinal)
                ? SubscriptionDescriptionIos
                : SubscriptionDescriptionAndroid;

            // This default price is shown until GetSubscription replaces it with the store's
            // localized price.
            SubscriptionCost = string.Format(SubscriptionCostTemplate, "$0.99");

            // The initial value comes from a one-off read of connectivity; the handler registered
            // below keeps it current after that.
            var access = Connectivity.NetworkAccess;
            HasInternetAccess = access == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Each command logs exceptions through LogException instead of letting them propagate;
            // the context string names the command that failed.
            SubscribeCommand = new AsyncCommand(ExecuteSubscribeCommandAsync, onException: ex => LogException(nameof(SubscriptionViewModel), "Calling SubscribeCommand", ex));
            TermsOfUseCommand = new AsyncCommand(ExecuteTermsOfUseCommandAsync, onException: ex => LogException(nameof(SubscriptionViewModel), "Calling TermsOfUseCommand", ex));
            PrivacyPolicyCommand = new AsyncCommand(ExecutePrivacyPolicyCommandAsync, onException: ex => LogException(nameof(SubscriptionViewModel), "Calling PrivacyPolicyCommand", ex));
            RestorePurchaseCommand = new AsyncCommand(ExecuteRestorePurchaseCommandAsync, onException: ex => LogException(nameof(SubscriptionViewModel), "Calling RestorePurchaseCommand", ex));
            ManageSubscriptionsCommand = new AsyncCommand(ExecuteManageSubscriptionsCommandAsync, onException: ex => LogException(nameof(SubscriptionViewModel), "Calling ManageSubscriptionsCommand", ex));
        }

        /// <summary>
        /// Init runs the stored subscription check without awaiting it, so IsSubscribed may become
        /// true a little after the page is shown.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            // Check the subscription in the initializer. To check when user buys or restores he has to navigate back to account.
            CheckSubscription().SafeFireAndForget();
        }

        /// <summary>
        /// The default is the placeholder price, and it is replaced once the store returns a
        /// localized price.
        /// </summary>
        public string SubscriptionCost
        {
            get => subscriptionCost;
            set
            {
                // Ordinal comparison skips identical strings, so bindings are not notified again
                // for an unchanged price.
                if (string.Equals(subscriptionCost, value, StringComparison.Ordinal))
                {
                    return;
                }

                subscriptionCost = value;
                RaisePropertyChanged(nameof(SubscriptionCost));
            }
        }

        public bool HasInternetAccess
        {
            get => hasInternetAccess;
            set
            {
                // The equality guard means connectivity events that repeat the current state raise
                // no PropertyChanged.
                if (hasInternetAccess == value)
                {
                    return;
                }

                hasInternetAccess = value;
                RaisePropertyChanged(nameof(HasInternetAccess));
            }
        }

        public IAsyncCommand SubscribeCommand { get; }

        public IAsyncCommand TermsOfUseCommand { get; }

        public IAsyncCommand PrivacyPolicyCommand { get; }

        public IAsyncCommand RestorePurchaseCommand { get; }

        public IAsyncCommand ManageSubscriptionsCommand { get; }

        /// <summary>
        /// Subscription is active.
        /// </summary>
        public bool IsSubscribed
        {
            get => isSubscribed;
            set
            {
                if (isSubscribed == value)
                {
                    return;
                }

                isSubscribed = value;
                RaisePropertyChanged(nameof(IsSubscribed));
            }
        }

        /// <summary>
        /// Subscription description for user.
        /// </summary>
        public string SubscriptionDescription { get; }

        /// <summary>
        /// The flag is read only after the awaited check has completed, so it reflects whatever
        /// that check stored.
        /// </summary>
        async Task CheckSubscription()
        {
            await SubscriptionManager.CheckSubscription(_localSettings);
            IsSubscribed = Constants.IsSubscriptionActive;
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as online; states such as ConstrainedInternet or
        /// Local leave HasInternetAccess false.
        /// </summary>
        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var access = e.NetworkAccess;
            HasInternetAccess = access == NetworkAccess.Internet;
        }

        async Task ExecuteSubscribeCommandAsync()
        {
            // The command stops before taking the billing lock when offline. It reuses the shared
            // toast with its own message and does not raise the generic alert below.
            if (!HasInternetAccess)
            {
                _toastConfig.Message = "Internet connection is required.";
                _userDialogs.Toast(_toastConfig);
                return;
            }

            // A fresh GUID is generated for each attempt and passed to the store as the purchase
            // payload.
            var payload = Guid.NewGuid().ToString();
            var success = await PurchaseItem(Constants.SubscriptionProductId, payload);

            // Update IsSubscribed in case user restores purchase and then subscribes.
            if (success)
            {
                // Setting IsSubscribed immediately lets the page update without waiting for the
                // next stored check.
                IsSubscribed = true;

                // Force to refresh weather so the user gets results immediately.
                Preferences.Set("ForceRefreshWeather", true);
                // Other parts of the app learn about the change through the messenger; this view
                // model does not know what they do with it.
                _messenger.Send(new ChangeSubscriptionCommand());

                var confirmConfig = new ConfirmConfig()
                {
                    Title = "Thanks!",
                    Message = "Thank you for subscribing to PrileBex 😀",
                    CancelText = "OK",
                    OkText = "Show me the weather!"
                };

                // ConfirmAsync returns true for OkText ("Show me the weather!") and false for
                // CancelText ("OK"). Only true navigates away.
                var result = await _userDialogs.ConfirmAsync(confirmConfig);
                if (result)
                {
                    _appInsights.Track($"{Title}: Purchased, went to weather page");

                    _messenger.Send(new ChangePageCommand("Weather"));
                }
                else
                {
                    _appInsights.Track($"{Title}: Purchased, stayed on page");
                }
            }
            else
            {
                // The alert appears whenever PurchaseItem returns false. In those cases
                // PurchaseItem has usually already shown its own toast, so the user can see both.
                _userDialogs.Alert("Oh no 😫 An error has occured subscribing. Please try again or try to restore purchases.");
            }
        }

        /// <summary>
        /// Unlike subscribe, a false result here shows nothing extra, because WasItemPurchased
        /// already shows an alert or toast on each failing path.
        /// </summary>
        async Task ExecuteRestorePurchaseCommandAsync()
        {
            if (!HasInternetAccess)
            {
                _toastConfig.Message = "Internet connection is required.";
                _userDialogs.Toast(_toastConfig);
                return;
            }

            // The check looks only at the one product id held in Constants.SubscriptionProductId.
            var success = await WasItemPurchased(Constants.SubscriptionProductId);

            // Update Subscription info and show UI appropriately.
            if (success)
            {
                // The success path matches the one in ExecuteSubscribeCommandAsync: it sets the
                // flag, sets the refresh preference, sends the message and asks whether to go to
                // the weather page.
                IsSubscribed = true;

                // Force to refresh weather so the user gets results immediately.
                Preferences.Set("ForceRefreshWeather", true);
                _messenger.Send(new ChangeSubscriptionCommand());

                var confirmConfig = new ConfirmConfig()
                {
                    Title = "Thanks!",
                    Message = "Thank you for subscribing to PrileBex 😀",
                    CancelText = "OK",
                    OkText = "Show me the weather!"
                };

                var result = await _userDialogs.ConfirmAsync(confirmConfig);
                if (result)
                {
                    _appInsights.Track($"{Title}: Purchased, went to weather page");

                    _messenger.Send(new ChangePageCommand("Weather"));
                }
                else
                {
                    _appInsights.Track($"{Title}: Purchased, stayed on page");
                }
            }
        }

        /// <summary>
        /// Checks whether the subscription was purchased before, so it can be restored.
        /// </summary>
        /// <param name="productId">Active subscription product id.</param>
        async Task<bool> WasItemPurchased(string productId)
        {
            // The tracking event is logged before the lock is taken, so it is recorded even while
            // another billing session makes this call wait.
            _appInsights.Track("IAP: WasItemPurchased");

            // The releaser is disposed when the method exits, which comes after the finally block
            // below. DisconnectAsync therefore also runs while the lock is held.
            using var releaser = await IapConnectLock.LockAsync();

            var billing = CrossInAppBilling.Current;

            try
            {
                IsBusy = true;
                // Each call opens its own connection for the Subscription item type. The finally
                // block closes it again on every exit path, including the early return below.
                var connected = await billing.ConnectAsync(ItemType.Subscription);
                if (!connected)
                {
                    _toastConfig.Message = "We couldn't connect to the billing service to complete your purchase. Please try again.";
                    _userDialogs.Toast(_toastConfig);
                    _appInsights.Debug(nameof(SubscriptionViewModel), "IAP: PurchaseItem: " + _toastConfig.Message);
                    return false;
                }

                //check purchases
                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription, _inAppBillingVerifyPurchase);

                // A null purchase list is treated as no purchases. For example, if the list holds
                // only a purchase with a different product id, the result is false.
                if (purchases?.Any(p => p.ProductId == productId) ?? false)
                {
                    _appInsights.Track("IAP: WasItemPurchased: Purchase Restored");

                    return true;
                }

                //no purchases found
                IsSubscribed = false;
                // The stored subscription is marked inactive as of the current UTC time. A restore
                // that finds nothing therefore also clears local premium state.
                await SubscriptionManager.UpdateSubscription(false, DateTime.UtcNow, _localSettings);
                _userDialogs.Alert("It's possible a subscription was not bought, or it has expired. Please try purchasing a subscription again.", "No active subscription found 😔");
                _appInsights.Track("IAP: WasItemPurchased: No subscription found");
            }

            //user canklled processs
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // An InAppBillingPurchaseException is caught before the general catch, so its
                // PurchaseError value can be logged. Both catches end at the return false below.
                _toastConfig.Message = $"A billing error has occurred and we can not complete your purchase. {purchaseEx.Message} Please try again.";
                _userDialogs.Toast(_toastConfig);
                _appInsights.Debug(nameof(SubscriptionViewModel), $"IAP: WasItemPurchased: {_toastConfig.Message} {purchaseEx.PurchaseError}", purchaseEx);
            }

            // billing error
            catch (Exception ex)
            {
                _toastConfig.Message = $"A billing error has occurred and we can not complete your purchase. {ex.Message} Please try again.";
                _userDialogs.Toast(_toastConfig);
                _appInsights.Debug(nameof(SubscriptionViewModel), "IAP: WasItemPurchased: " + _toastConfig.Message, ex);
            }
            finally
            {
                // IsBusy is cleared before the awaited disconnect, so the busy indicator goes away
                // even if the disconnect is slow.
                IsBusy = false;
                await billing.DisconnectAsync();
            }

            // Execution reaches this only after a caught exception or the no-purchase path,
            // because each success path returns true inside the try.
            return false;
        }

        /// <summary>
        /// Purchases the given subscription product.
        /// </summary>
        /// <param name="productId">Product id.</param>
        async Task<bool> PurchaseItem(string productId, string payload)
        {
            _appInsights.Track("IAP: PurchaseItem");

            // The purchase holds the shared lock for the whole store flow, including the time the
            // user spends on the purchase sheet. A price lookup or restore started meanwhile
            // waits.
            using var releaser = await IapConnectLock.LockAsync();

            var billing = CrossInAppBilling.Current;

            try
            {
                IsBusy = true;
                var connected = await billing.ConnectAsync(ItemType.Subscription);
                if (!connected)
                {
                    _toastConfig.Message = "We couldn't connect to the billing service to complete your purchase. Please try again.";
                    _userDialogs.Toast(_toastConfig);
                    _appInsights.Debug(nameof(SubscriptionViewModel), "IAP: PurchaseItem: " + _toastConfig.Message);
                    return false;
                }

                // Try to purchase with the given payload.
                var purchase = await billing.PurchaseAsync(productId, ItemType.Subscription, payload, _inAppBillingVerifyPurchase);

                //possibility that a null came back, maybe user canceled
                if (purchase == null)
                {
                    // A null purchase is treated as failure with its own log suffix "(null)" so it
                    // can be told apart from exceptions.
                    _toastConfig.Message = "A billing error has occurred and we can not complete your purchase. Please try again.";
                    _userDialogs.Toast(_toastConfig);
                    _appInsights.Debug(nameof(SubscriptionViewModel), "IAP: PurchaseItem: " + _toastConfig.Message + " (null)");
                    return false;
                }

                // True is returned as soon as PurchaseAsync gives back a non-null purchase that
                // was passed through the injected verifier. No local subscription storage is
                // updated here.
                _appInsights.Track("IAP: Purchased Subscription");

                return true;
            }

            //user canklled processs
            catch (InAppBillingPurchaseException purchaseEx)
            {
                _toastConfig.Message = $"A billing error has occurred and we can not complete your purchase. {purchaseEx.Message}. Please try again.";
                _userDialogs.Toast(_toastConfig);
                _appInsights.Debug(nameof(SubscriptionViewModel), $"IAP: PurchaseItem: {_toastConfig.Message} {purchaseEx.PurchaseError}", purchaseEx);
            }

            // billing error
            catch (Exception ex)
            {
                // For unexpected exceptions the toast leaves out ex.Message, which goes only to
                // the debug log. The InAppBillingPurchaseException path above shows its message to
                // the user.
                _toastConfig.Message = "We can not complete your purchase at the moment. Please try again.";
                _userDialogs.Toast(_toastConfig);
                _appInsights.Debug(nameof(SubscriptionViewModel), $"IAP: PurchaseItem: {_toastConfig.Message} {ex.Message}", ex);
            }
            finally
            {
                // The cleanup matches WasItemPurchased: IsBusy is reset and the connection closed
                // on success, failure and early return alike.
                IsBusy = false;
                await billing.DisconnectAsync();
            }

            // This is reached only through one of the catch blocks.
            return false;
        }

        /// <inheritdoc />
        /// <summary>
        /// Get subscription information from product id and store it in variable for users to NSubscribe.
        /// </summary>
        [SuppressMessage("ReSharper", "SA1011", Justification = "Senseless flagging.")]
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // The base call runs before tracking and the price fetch are started.
            base.ViewIsAppearing(sender, e);

            _appInsights.Track(Title);

            // The fetch is started every time the view appears. The guard inside GetSubscription
            // makes repeat appearances return early.
            GetSubscription().SafeFireAndForget();
        }

        /// <summary>
        /// The fetch fails quietly: errors are only logged, and the placeholder price stays when
        /// the connection, the lookup or the product match fails.
        /// </summary>
        async Task GetSubscription()
        {
            _appInsights.Track("IAP: Get subscription");

            // Do not make IAP call if cost has already been acquired.
            if (_subscriptionCostAcquired || !HasInternetAccess)
            {
                // If the device is offline the flag stays false, so a later appearance with
                // internet will try the lookup again.
                return;
            }

            // The flag is set before awaiting the lock, so a second appearance during a slow
            // lookup is already blocked. A lookup that fails is not retried later.
            _subscriptionCostAcquired = true;

            // Waiting here can last as long as an in-progress purchase or restore holds the lock.
            using var releaser = await IapConnectLock.LockAsync();

            var billing = CrossInAppBilling.Current;

            try
            {
                // try to connect to billing service
                var id = new[] { Constants.SubscriptionProductId };
                // A failed connection is only logged at debug level, and the finally block still
                // disconnects.
                var connected = await billing.ConnectAsync(ItemType.Subscription);
                if (!connected)
                {
                    _appInsights.Debug(nameof(SubscriptionViewModel), "IAP: Get subscription: Could not connect to billing service");
                }
                else
                {
                    var info = await billing.GetProductInfoAsync(ItemType.Subscription, id);
                    foreach (var i in info)
                    {
                        // Only the matching product id is used, and the loop stops at the first
                        // match. For a LocalizedPrice of "€1,09", the cost shown becomes
                        // "€1,09/month".
                        if (i.ProductId == Constants.SubscriptionProductId)
                        {
                            // this is used to display the cost of the subscription to the user.
                            SubscriptionCost = string.Format(SubscriptionCostTemplate, i.LocalizedPrice);
                            break;
                        }
                    }
                }
            }

            catch (InAppBillingPurchaseException purchaseEx)
            {
                LogException(nameof(SubscriptionViewModel), $"IAP: Get subscription: InAppBillingPurchaseException: {purchaseEx.Message}", purchaseEx);
            }

            // billing error
            catch (Exception ex)
            {
                LogException(nameof(SubscriptionViewModel), $"IAP: Get subscription: Could not connect to billing service: {ex.Message}", ex);
            }
            finally
            {
                // Disconnect from billing service
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// The legal page commands are static because they use no instance state; each one only
        /// asks the system browser to open a fixed address.
        /// </summary>
        static async Task ExecuteTermsOfUseCommandAsync()
        {
            await Browser.OpenAsync("https://forecastapp.example/terms-of-use.html");
        }

        static async Task ExecutePrivacyPolicyCommandAsync()
        {
            await Browser.OpenAsync("https://forecastapp.example/privacy-policy.html");
        }

        static async Task ExecuteManageSubscriptionsCommandAsync()
        {
            // External launch mode hands the address to the system browser outside the app, rather
            // than to an in-app browser view.
            await Browser.OpenAsync("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions", BrowserLaunchMode.External);
        }
    }
}
