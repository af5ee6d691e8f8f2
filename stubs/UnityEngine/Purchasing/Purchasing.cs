// Stand-in for UnityEngine.Purchasing (the store): lists the products, never takes a payment.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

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

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        /// <summary>
        /// The type argument is not stored; the engine's definition keeps it as its type.
        /// </summary>
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedDescription { get; private set; }
        public ProductMetadata(string priceString, string description)
        {
            localizedPriceString = priceString; localizedDescription = description;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        // Every stand-in product costs $2.99 and is available.
        public Product(string id, ProductType type)
        {
            definition = new ProductDefinition(id, type);
            metadata = new ProductMetadata("$2.99", "The " + id + " package");
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _all;
        internal ProductCollection(List<Product> all) { _all = all; }
        public Product WithID(string id) { return _all.Find(p => p.definition.id == id); }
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
        internal readonly List<Product> Products = new List<Product>();
        /// <summary>
        /// The module argument is ignored; this builder only collects products.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers at once with a store holding the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Store: initialized with " + builder.Products.Count + " product(s)");
            var store = new StubStore(listener, new ProductCollection(new List<Product>(builder.Products)));
            listener.OnInitialized(store, store);
        }
    }

    internal class StubStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;
        public ProductCollection products { get; private set; }
        public StubStore(IStoreListener listener, ProductCollection products) { _listener = listener; this.products = products; }

        // The stand-in has no way to pay: every purchase is declined.
        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: purchase of " + product.definition.id + " declined (the stand-in cannot pay)");
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        // The restore succeeds and finds nothing: no ProcessPurchase follows.
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store: restore found nothing");
            callback(true);
        }
    }
}
