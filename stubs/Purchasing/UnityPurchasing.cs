// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises with the products the code registers and
// answers every purchase unpaid (OnPurchaseFailed, UserCancelled); only a test's own call to
// UnityPurchasing.MakeNextPurchasePaid() makes the next purchase paid (ProcessPurchase with a receipt).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { UserCancelled }
    public enum InitializationFailureReason { }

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
    }

    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        public ProductDefinition(string id) { this.id = storeSpecificId = id; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product shows this fixed price, whereas Unity IAP fills the price in from the
        /// store's answer.
        /// </summary>
        public string localizedPriceString { get; internal set; } = "$0.99";
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// This is always true here; in Unity IAP it depends on what the store reports for the
        /// product.
        /// </summary>
        public bool availableToPurchase { get; } = true;
        public string receipt { get; internal set; }

        internal Product(string id) { definition = new ProductDefinition(id); }
    }

    public class ProductCollection
    {
        readonly List<Product> list;

        internal ProductCollection(List<Product> products) { list = products; }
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
            products.Add(new Product(id));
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
            // OnInitialized runs before Initialize returns, whereas Unity IAP calls it later, once
            // the store has answered. The builder's products are copied, so any product added to
            // the builder afterwards is not in the store.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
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
