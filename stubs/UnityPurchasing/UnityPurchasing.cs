// Stands in for Unity IAP's UnityPurchasing and the app store behind it. It answers unpaid: every purchase fails,
// unless a test sets CompletePurchasesForTests. Completed purchases keep their receipt (until given back with
// ConfirmPendingPurchase) in memory for each data folder, as a real store keeps them across restarts; no file or setting makes one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>For tests only: the store completes purchases instead of declining them.</summary>
        public static bool CompletePurchasesForTests;

        private static readonly Dictionary<string, HashSet<string>> receiptsByDataFolder = new Dictionary<string, HashSet<string>>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder);
            EngineLoop.Schedule(() => listener.OnInitialized(store, store));
        }

        private class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;
            private readonly HashSet<string> receipts;

            public ProductCollection products { get; }

            public Store(IStoreListener storeListener, ConfigurationBuilder builder)
            {
                listener = storeListener;
                if (!receiptsByDataFolder.TryGetValue(Application.persistentDataPath, out receipts))
                {
                    receipts = receiptsByDataFolder[Application.persistentDataPath] = new HashSet<string>();
                }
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
                if (receipt) receipts.Add(product.definition.id);
                else receipts.Remove(product.definition.id);
            }
        }
    }
}
