// Stand-in for Unity IAP's products (UnityEngine.Purchasing): the store never initialises here, so no collection holds a product.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal string id;

        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.id == id); }
    }
}
