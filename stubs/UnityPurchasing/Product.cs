// Stand-in for Unity IAP: Product, ProductDefinition, ProductMetadata, ProductCollection (not the real SDK).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            // Every product here is purchasable from the start, and no store lookup can set it
            // false as a real store can.
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    // The store gives no prices or texts: every field stays empty.
    public class ProductMetadata
    {
        public string localizedPriceString { get { return string.Empty; } }
        public string localizedTitle { get { return string.Empty; } }
        public string localizedDescription { get { return string.Empty; } }
        public string isoCurrencyCode { get { return string.Empty; } }
        public decimal localizedPrice { get { return 0m; } }
    }

    public class ProductCollection
    {
        readonly List<Product> list = new List<Product>();

        public Product[] all
        {
            get { return list.ToArray(); }
        }

        public Product WithID(string id)
        {
            return list.Find(p => p.definition.id == id);
        }

        internal void Add(Product product)
        {
            list.Add(product);
        }
    }
}
