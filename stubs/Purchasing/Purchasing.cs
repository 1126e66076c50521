// Stand-in for Unity IAP (UnityEngine.Purchasing), written for this project: the members the game calls.
// A billing stand-in that answers unpaid: it initialises with the products it is given (each available,
// its localized price string made from its id) and fails every purchase with PaymentDeclined.
// Only a test may make it answer paid, by setting UnityPurchasing.TestAnswersPaid itself; nothing in the
// program sets it. Then a purchase reaches ProcessPurchase with a receipt that the validator stand-in
// (Security.cs) accepts; it refuses every receipt it did not see issued this way.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public override string ToString() { return definition.id; }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }

        public Product WithID(string id)
        {
            foreach (var p in products) if (p.definition.id == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            internal string publicKey;
            public void SetPublicKey(string key) { publicKey = key; }
        }

        readonly IStoreConfiguration[] configurations = { new GooglePlayConfiguration() };
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            if (module == null) throw new ArgumentNullException(nameof(module));
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            foreach (var c in configurations) if (c is T) return (T)c;
            throw new ArgumentException("No store configuration of type " + typeof(T).Name);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // For tests only: when a test sets this, a purchase is answered paid with a receipt the
        // validator stand-in accepts. Nothing in the program sets it.
        public static bool TestAnswersPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Here the listener is answered before Initialize returns, and it fails only when no
            // products were added; Unity IAP answers later, once the store has replied about which
            // products are available.
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = new List<Product>();
            foreach (var d in builder.products)
                products.Add(new Product(d, new ProductMetadata("price:" + d.id), true));
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products.ToArray())), new ExtensionProvider());
        }

        class ExtensionProvider : IExtensionProvider { }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }

            internal StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                // Every outcome of a purchase reaches the listener before InitiatePurchase
                // returns, whereas Unity IAP reports it later, once the store has replied.
                if (product == null || products.WithID(product.definition.id) != product || !product.availableToPurchase)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!TestAnswersPaid)
                {
                    Debug.Log("Billing stand-in: purchase of " + product.definition.id + " declined (no payment is made here)");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = Security.TestReceipts.Issue(product.definition.id);
                // The returned PurchaseProcessingResult is ignored here, so answering Pending
                // leaves nothing waiting; Unity IAP keeps such a transaction open until
                // ConfirmPendingPurchase is called.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
