// Stand-in only (no Unity counterpart): the store behind Unity IAP. Initialising fails on the next frame unless a test set
// initialiseSucceeds; a requested purchase is only recorded, and completes only through a test's CompletePurchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        public static bool initialiseSucceeds;
        public static readonly List<string> requested = new List<string>();
        static IStoreListener listener;
        static Controller controller;

        public static void CompletePurchase(string productId)
        {
            listener.ProcessPurchase(new PurchaseEventArgs(controller.products.WithID(productId)));
        }

        internal static void Initialize(IStoreListener l, ConfigurationBuilder builder)
        {
            new AsyncOperation(() =>
            {
                if (!initialiseSucceeds)
                {
                    l.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                    return;
                }
                listener = l;
                controller = new Controller(new ProductCollection(builder.products.Select(d => new Product(d))));
                l.OnInitialized(controller, controller);
            });
        }

        internal static void Reset()
        {
            initialiseSucceeds = false;
            requested.Clear();
            listener = null;
            controller = null;
        }

        class Controller : IStoreController, IExtensionProvider
        {
            internal Controller(ProductCollection products) { this.products = products; }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId) { requested.Add(productId); }
        }
    }
}
