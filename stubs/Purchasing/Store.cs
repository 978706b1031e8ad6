// Stands in for the app store: initializing answers with every added product available; a purchase
// answers unpaid (payment declined) unless a test has set StandInStore.TestPays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product item, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once, inside this call; Unity answers later, once the store has fetched the
        /// products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // Only a test sets this: purchases are then paid and answered with ProcessPurchase.
        public static bool TestPays;

        readonly IStoreListener listener;
        Action<Product> deferredListener;

        public ProductCollection products { get; } = new ProductCollection();

        public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products.all = definitions.ConvertAll(d => new Product(d)).ToArray();
        }

        /// <summary>
        /// The answer comes inside this call here; in Unity it comes later, from the store.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (TestPays)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        /// <summary>
        /// Kept but never called here.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
            deferredListener = callback;
        }
    }
}
