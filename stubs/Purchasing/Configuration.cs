// Stands in for the app store's setup: the module, the builder that collects products, and per-store settings.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;

        /// <summary>
        /// Each call makes a new module here, unlike Unity, which returns one shared instance.
        /// </summary>
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleConfiguration
    {
        void SetApplePromotionalPurchaseInterceptorCallback(Action<Product> callback);
    }

    public class ConfigurationBuilder
    {
        /// <summary>
        /// Only stores the key and the callback; Unity hands both on to the Google Play and Apple
        /// stores.
        /// </summary>
        class StoreConfiguration : IGooglePlayConfiguration, IAppleConfiguration
        {
            public string publicKey;
            public Action<Product> promotionalInterceptor;
            public void SetPublicKey(string key) { publicKey = key; }
            public void SetApplePromotionalPurchaseInterceptorCallback(Action<Product> callback) { promotionalInterceptor = callback; }
        }

        public StandardPurchasingModule module;
        public List<ProductDefinition> products = new List<ProductDefinition>();
        readonly StoreConfiguration config = new StoreConfiguration();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder { module = module };
        }

        public T Configure<T>()
        {
            return (T)(object)config;
        }

        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> definitions)
        {
            products.AddRange(definitions);
            return this;
        }
    }
}
