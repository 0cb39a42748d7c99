// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. It sets up at once;
// every purchase fails as declined, unless a test's own call has paid for the next one.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition(id);
        }

        public ProductDefinition definition { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly HashSet<string> products = new HashSet<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products);
            // Setup succeeds at once and within this call. Unity IAP reports OnInitialized later,
            // once the store answers, and may report OnInitializeFailed instead.
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider
    {
        private static bool nextPaid;
        private readonly IStoreListener listener;
        private readonly HashSet<string> products;

        internal Store(IStoreListener listener, HashSet<string> products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>For tests alone: the next purchase is paid.</summary>
        internal static void PayNextPurchase()
        {
            nextPaid = true;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = new Product(productId);
            bool paid = nextPaid;
            nextPaid = false;
            if (!products.Contains(productId))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
            else if (paid)
            {
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                // Without a PayNextPurchase first, every purchase is declined here and the answer
                // comes within the call. The real store runs its payment flow and answers later.
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
