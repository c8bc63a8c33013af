// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises with the products the code registers and
// answers every purchase unpaid (OnPurchaseFailed, UserCancelled); only a test's own call to
// UnityPurchasing.MakeNextPurchasePaid() makes the next purchase paid (ProcessPurchase with a receipt).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "$0.99";
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(string id, ProductType type, bool available) { definition = new ProductDefinition(id, type); availableToPurchase = available; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;

        internal ProductCollection(List<Product> products) { list = products; }
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id, type, true));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool nextPurchasePaid;

        // Test hook: the next InitiatePurchase is paid and reaches the listener's ProcessPurchase with a receipt.
        public static void MakeNextPurchasePaid() { nextPurchasePaid = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection(new List<Product>(builder.products)) };
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId) ?? new Product(productId, ProductType.Consumable, false));
            }

            public void InitiatePurchase(Product product)
            {
                if (!product.availableToPurchase)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!nextPurchasePaid)
                {
                    Debug.Log("Store: purchase of " + product.definition.id + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                nextPurchasePaid = false;
                product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + Guid.NewGuid() + "\",\"Payload\":\"\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

            // Nothing was ever paid for, so nothing is restored.
            public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
        }
    }
}
