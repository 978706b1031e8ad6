// Stands in for the app store's product types.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable exists here; Unity's ProductType also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public Product[] all;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        DuplicateTransaction
    }

    /// <summary>
    /// Unity's enum also has Pending.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
