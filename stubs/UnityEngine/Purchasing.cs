// A stand-in of Unity IAP (UnityEngine.Purchasing): only the calls that start the store and read a
// product's local price. There is no store behind it: it knows the products it was given and no local
// prices, so localizedPriceString is empty.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public interface IStoreController { ProductCollection products { get; } }
    public interface IExtensionProvider { }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum ProductType { Consumable, NonConsumable, Subscription }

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
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type }, metadata = new ProductMetadata() });
            return this;
        }
    }

    public class ProductDefinition { public string id; public ProductType type; }
    public class ProductMetadata { public string localizedPriceString = ""; }
    public class Product { public ProductDefinition definition; public ProductMetadata metadata; }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            public ProductCollection products { get; set; }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Host.Write("store: initialized with " + builder.products.Count + " products");
            Store store = new Store { products = new ProductCollection(builder.products) };
            // The listener is called back before Initialize returns, and OnInitializeFailed is
            // never called. Unity IAP answers later, once the store replies, and can report
            // failure.
            listener.OnInitialized(store, store);
        }
    }
}
