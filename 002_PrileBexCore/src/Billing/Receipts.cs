namespace PrileBex.Core.Billing
{
    using Newtonsoft.Json;

    /// <summary>
    /// An App Store purchase, posted to /api/billingverifyios for the server to check.
    /// </summary>
    public class AppleReceipt
    {
        [JsonProperty("receiptData")]
        public string ReceiptData { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }

    /// <summary>
    /// A Google Play purchase (its signed data and signature), posted to /api/billingverifyandroid
    /// for the server to check.
    /// </summary>
    public class GoogleReceipt
    {
        [JsonProperty("signedData")]
        public string SignedData { get; set; }

        [JsonProperty("signature")]
        public string Signature { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }

    /// <summary>
    /// The server's verdict on an AppleReceipt; when valid, ExpiryDate ends the paid period.
    /// </summary>
    public class ApplePurchaseValidation
    {
        [JsonProperty("isValid")]
        public bool IsValid { get; set; }

        [JsonProperty("expiryDate")]
        public System.DateTime ExpiryDate { get; set; }
    }

    /// <summary>
    /// The server's verdict on a GoogleReceipt; when valid, ExpiryDate ends the paid period.
    /// </summary>
    public class GooglePurchaseValidation
    {
        [JsonProperty("isValid")]
        public bool IsValid { get; set; }

        [JsonProperty("expiryDate")]
        public System.DateTime ExpiryDate { get; set; }
    }
}
