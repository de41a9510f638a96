using System.Threading.Tasks;
using PrileBex.Core.Billing;
using PrileBex.Core.Services;
using Plugin.InAppBilling;
using Xamarin.Forms;

namespace PrileBex.Ui
{
    /// <summary>
    /// Has the PrileBex server verify a store purchase. A valid one turns the subscription on until
    /// the expiry the server reports; anything else leaves it as it was.
    /// </summary>
    public class InAppBillingVerifyPurchase : IInAppBillingVerifyPurchase
    {
        readonly IWeatherService _weatherService;
        readonly ILocalSettings _localSettings;

        public InAppBillingVerifyPurchase(IWeatherService weatherService, ILocalSettings localSettings)
        {
            _weatherService = weatherService;
            _localSettings = localSettings;
        }

        public async Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                var (appleValidation, _) = await _weatherService.BillingVerifyIos(new AppleReceipt { ProductId = productId, TransactionId = transactionId, ReceiptData = signedData });
                return appleValidation.HasValue && await Subscribe(appleValidation.Value.IsValid, appleValidation.Value.ExpiryDate);
            }

            var (googleValidation, _) = await _weatherService.BillingVerifyAndroid(new GoogleReceipt { ProductId = productId, TransactionId = transactionId, SignedData = signedData, Signature = signature });
            return googleValidation.HasValue && await Subscribe(googleValidation.Value.IsValid, googleValidation.Value.ExpiryDate);
        }

        async Task<bool> Subscribe(bool isValid, System.DateTime expires)
        {
            if (isValid)
            {
                await SubscriptionManager.UpdateSubscription(true, expires, _localSettings);
            }

            return isValid;
        }
    }
}
