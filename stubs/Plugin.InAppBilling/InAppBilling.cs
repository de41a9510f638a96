// Stand-in for Plugin.InAppBilling (CrossInAppBilling.Current, IInAppBilling, the product and
// purchase types, InAppBillingPurchaseException, IInAppBillingVerifyPurchase). The store here
// offers nothing and holds no purchase, so a purchase fails: the app stays unpaid. Only a test's
// own call (AddProduct, AddPurchase) gives the store a product to sell or a purchase to restore.
// Every purchase handed to the app first goes through the app's IInAppBillingVerifyPurchase with
// its signed data: an unverified one is left out (GetPurchasesAsync) or comes back null
// (PurchaseAsync).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseError
    {
        ItemUnavailable,
        AlreadyOwned
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }

        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }

        public string ProductId { get; set; }

        public string OriginalJson { get; set; }

        public string Signature { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error, string message)
            : base(message)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }

    public interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null);
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase);

        Task DisconnectAsync();

        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);

        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase = null);

        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, IInAppBillingVerifyPurchase verifyPurchase = null);
    }

    public static class CrossInAppBilling
    {
        static readonly List<InAppBillingProduct> _products = new List<InAppBillingProduct>();
        static readonly List<InAppBillingPurchase> _purchases = new List<InAppBillingPurchase>();

        public static IInAppBilling Current { get; } = new InAppBillingImplementation();

        // Test only: the store offers this product at this price, so it can be bought.
        public static void AddProduct(string productId, string localizedPrice)
        {
            lock (_products) _products.Add(new InAppBillingProduct { ProductId = productId, LocalizedPrice = localizedPrice });
        }

        // Test only: the store holds a purchase of this product, as after buying it on another install.
        public static InAppBillingPurchase AddPurchase(string productId, string payload = null)
        {
            var purchase = NewPurchase(productId, payload);
            lock (_purchases) _purchases.Add(purchase);
            return purchase;
        }

        // Test only: back to an empty store.
        public static void Reset()
        {
            lock (_products) _products.Clear();
            lock (_purchases) _purchases.Clear();
        }

        internal static InAppBillingProduct[] Products
        {
            get { lock (_products) return _products.ToArray(); }
        }

        internal static InAppBillingPurchase[] Purchases
        {
            get { lock (_purchases) return _purchases.ToArray(); }
        }

        internal static InAppBillingPurchase Buy(string productId, string payload)
        {
            lock (_purchases)
            {
                if (_purchases.Any(p => p.ProductId == productId))
                    throw new InAppBillingPurchaseException(PurchaseError.AlreadyOwned, $"{productId} is already owned");
                var purchase = NewPurchase(productId, payload);
                _purchases.Add(purchase);
                return purchase;
            }
        }

        // The signed data is the purchase as JSON; its signature a SHA-256 digest of it (this
        // store has no signing key).
        static InAppBillingPurchase NewPurchase(string productId, string payload)
        {
            var purchase = new InAppBillingPurchase
            {
                Id = "GPA." + Guid.NewGuid().ToString("N"),
                ProductId = productId
            };
            purchase.OriginalJson = JsonSerializer.Serialize(new
            {
                orderId = purchase.Id,
                productId = purchase.ProductId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseToken = Guid.NewGuid().ToString("N"),
                developerPayload = payload,
                autoRenewing = true
            });
            purchase.Signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(purchase.OriginalJson)));
            return purchase;
        }
    }

    public class InAppBillingImplementation : IInAppBilling
    {
        public Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(CrossInAppBilling.Products.Where(p => productIds.Contains(p.ProductId)).ToList());
        }

        public async Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            var verified = new List<InAppBillingPurchase>();
            foreach (var purchase in CrossInAppBilling.Purchases)
            {
                if (await Verify(purchase, verifyPurchase))
                    verified.Add(purchase);
            }
            return verified;
        }

        public async Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, IInAppBillingVerifyPurchase verifyPurchase = null)
        {
            if (!CrossInAppBilling.Products.Any(p => p.ProductId == productId))
                throw new InAppBillingPurchaseException(PurchaseError.ItemUnavailable, $"{productId} is not available in the store");
            var purchase = CrossInAppBilling.Buy(productId, payload);
            return await Verify(purchase, verifyPurchase) ? purchase : null;
        }

        static async Task<bool> Verify(InAppBillingPurchase purchase, IInAppBillingVerifyPurchase verifyPurchase) =>
            verifyPurchase == null || await verifyPurchase.VerifyPurchase(purchase.OriginalJson, purchase.Signature, purchase.ProductId, purchase.Id);
    }
}
