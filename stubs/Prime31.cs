// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager's purchase
// events): no store is reached and nothing is ever paid. purchaseProduct reports the purchase
// failed; only a test's own call to answerPaidForTest makes it report the purchase succeeded.
using System;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public static class GoogleIABManager
    {
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        internal static void Report(string sku, bool paid)
        {
            if (paid) purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
            else purchaseFailedEvent?.Invoke("billing is not available: " + sku, -1);
        }
    }

    public static class GoogleIAB
    {
        static bool paid;
        public static void answerPaidForTest(bool value) { paid = value; }
        public static void init(string publicKey) { }
        public static void purchaseProduct(string sku) { GoogleIABManager.Report(sku, paid); }
        public static void unbindService() { }
    }
}
