// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and the project's generated
// tangle classes, written for this project: the members the game calls.
// The validator accepts only receipts that the billing stand-in issued while a test had set
// UnityPurchasing.TestAnswersPaid, for the bundle id the receipt names; it refuses everything else.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.MiniJSON;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public enum GooglePurchaseState { Purchased }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public string packageName { get; private set; }
        public string purchaseToken { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        internal GooglePlayReceipt(string productID, string transactionID, string packageName, string purchaseToken, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.packageName = packageName;
            this.purchaseToken = purchaseToken;
            this.purchaseDate = purchaseDate;
            purchaseState = GooglePurchaseState.Purchased;
        }
    }

    public class CrossPlatformValidator
    {
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            var receipt = TestReceipts.Find(unityIAPReceipt);
            if (receipt == null) throw new IAPSecurityException("Receipt not issued by the billing stand-in");
            if (receipt.packageName != appBundleId) throw new IAPSecurityException("Receipt is for another bundle id");
            return new IPurchaseReceipt[] { receipt };
        }
    }

    // Receipts issued by the billing stand-in while UnityPurchasing.TestAnswersPaid is set, in Unity IAP's
    // receipt format for Google Play: {"Store","TransactionID","Payload"} whose Payload holds {"json","signature"}.
    // The signature is a marker, not a signature by any key.
    internal static class TestReceipts
    {
        public const string Signature = "STAND-IN-TEST-RECEIPT";

        static readonly Dictionary<string, GooglePlayReceipt> issued = new Dictionary<string, GooglePlayReceipt>();
        static int count;

        internal static string Issue(string productId)
        {
            count++;
            var now = DateTime.UtcNow;
            var record = new GooglePlayReceipt(productId, "GPA.STANDIN-" + count, Application.identifier, "standin-token-" + count, now);
            var purchase = Json.Serialize(new Dictionary<string, object> {
                { "orderId", record.transactionID },
                { "packageName", record.packageName },
                { "productId", productId },
                { "purchaseTime", new DateTimeOffset(now).ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", record.purchaseToken },
            });
            var payload = Json.Serialize(new Dictionary<string, object> { { "json", purchase }, { "signature", Signature } });
            var receipt = Json.Serialize(new Dictionary<string, object> {
                { "Store", "GooglePlay" },
                { "TransactionID", record.transactionID },
                { "Payload", payload },
            });
            issued[receipt] = record;
            return receipt;
        }

        internal static GooglePlayReceipt Find(string receipt)
        {
            GooglePlayReceipt record;
            return receipt != null && issued.TryGetValue(receipt, out record) ? record : null;
        }
    }

    // The tangle classes hold the store keys in an obfuscated form; the validator stand-in needs none.
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
    public static class GooglePlayTangleDev { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangleDev { public static byte[] Data() { return new byte[0]; } }
}
