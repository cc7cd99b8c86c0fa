// Stand-in for Unity IAP's products (UnityEngine.Purchasing): ids from the configuration; the store stand-in knows no prices.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Stays empty here, while Unity IAP fills it with the store's localised price.
        /// </summary>
        public string localizedPriceString { get; internal set; } = string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }

        public Product[] all { get; }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }
}
