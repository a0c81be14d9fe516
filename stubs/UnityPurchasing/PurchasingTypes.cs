// Stands in for Unity IAP (UnityEngine.Purchasing): the configuration, product and listener types EinsteinPurchaseManager uses.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum AppStore { GooglePlay, AmazonAppStore }

    /// <summary>
    /// Only Consumable is offered here, while Unity IAP also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType { Consumable }

    /// <summary>
    /// Only Pending exists here, while Unity IAP also has Complete, which finishes a purchase at
    /// once without a later ConfirmPendingPurchase.
    /// </summary>
    public enum PurchaseProcessingResult { Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    // The stand-in store never fails to initialize: no reason is ever given.
    public enum InitializationFailureReason { }

    public class StandardPurchasingModule
    {
        public readonly AppStore appStore;
        public bool useFakeStoreAlways;

        private StandardPurchasingModule(AppStore store) { appStore = store; }

        public static StandardPurchasingModule Instance(AppStore androidStore) { return new StandardPurchasingModule(androidStore); }
    }

    public class ConfigurationBuilder
    {
        public readonly StandardPurchasingModule module;
        public readonly List<string> productIds = new List<string>();

        private ConfigurationBuilder(StandardPurchasingModule purchasingModule) { module = purchasingModule; }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(module); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;

        public ProductDefinition(string productId) { id = productId; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public bool hasReceipt { get; internal set; }

        public Product(string id, bool receipt)
        {
            definition = new ProductDefinition(id);
            hasReceipt = receipt;
        }
    }

    public class ProductCollection
    {
        public readonly Product[] all;

        public ProductCollection(Product[] products) { all = products; }

        public Product WithID(string id) { return System.Array.Find(all, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }
}
