// Stands in for Unity IAP's UnityPurchasing and the app store behind it. It answers unpaid: every purchase fails,
// unless a test sets CompletePurchasesForTests. Completed purchases keep their receipt (until given back with
// ConfirmPendingPurchase) in persistentDataPath/PurchaseReceipts.txt, as a real store keeps them across restarts.
using System.IO;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>For tests only: the store completes purchases instead of declining them.</summary>
        public static bool CompletePurchasesForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder);
            EngineLoop.Schedule(() => listener.OnInitialized(store, store));
        }

        private class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;
            private readonly string receiptsFile = Path.Combine(Application.persistentDataPath, "PurchaseReceipts.txt");

            public ProductCollection products { get; }

            public Store(IStoreListener storeListener, ConfigurationBuilder builder)
            {
                listener = storeListener;
                var receipts = File.Exists(receiptsFile) ? File.ReadAllLines(receiptsFile) : new string[0];
                products = new ProductCollection(builder.productIds.Select(id => new Product(id, receipts.Contains(id))).ToArray());
                EngineLoop.Log("Store: " + builder.module.appStore + (builder.module.useFakeStoreAlways ? " (fake store)" : "")
                    + " connected, receipts: " + string.Join(",", receipts));
            }

            public void InitiatePurchase(Product product)
            {
                EngineLoop.Schedule(() =>
                {
                    if (!CompletePurchasesForTests)
                    {
                        EngineLoop.Log("Store: purchase of " + product.definition.id + " declined (unpaid)");
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    SetReceipt(product, true);
                    EngineLoop.Log("Store: purchase of " + product.definition.id + " completed");
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            public void ConfirmPendingPurchase(Product product)
            {
                SetReceipt(product, false);
                EngineLoop.Log("Store: purchase of " + product.definition.id + " consumed");
            }

            private void SetReceipt(Product product, bool receipt)
            {
                product.hasReceipt = receipt;
                File.WriteAllLines(receiptsFile, products.all.Where(p => p.hasReceipt).Select(p => p.definition.id));
            }
        }
    }
}
