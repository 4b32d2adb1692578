// Stand-in for the app store behind Unity IAP: it initializes at once and declines every purchase,
// unless a test's own call (PayNextPurchase, DuplicateNextPurchase) decides the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        private enum NextPurchase
        {
            Declined,
            Paid,
            Duplicate
        }

        private static NextPurchase next = NextPurchase.Declined;
        private static int transactionCount = 0;

        // The next purchase is paid: the listener's ProcessPurchase is called.
        public static void PayNextPurchase()
        {
            next = NextPurchase.Paid;
        }

        // The next purchase fails as a transaction the store has already completed.
        public static void DuplicateNextPurchase()
        {
            next = NextPurchase.Duplicate;
        }

        public static void Reset()
        {
            next = NextPurchase.Declined;
            transactionCount = 0;
        }

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                products.Add(new Product(definition));
            }
            Engine.Output("store: initialized with " + products.Count + " product(s)");
            listener.OnInitialized(new Controller(listener, new ProductCollection(products.ToArray())),
                                   new Extensions());
        }

        private static void Purchase(IStoreListener listener, Product product)
        {
            NextPurchase answer = next;
            next = NextPurchase.Declined;
            string id = product.definition.id;

            if (answer == NextPurchase.Paid)
            {
                transactionCount++;
                // Transaction ids here come from a counter (standin-1, standin-2 and so on), which
                // Reset starts again.
                product.transactionID = "standin-" + transactionCount;
                Engine.Output("store: purchase " + id + " paid (" + product.transactionID + ")");
                // This is called before InitiatePurchase returns, while a real store answers
                // later, and the returned result is only printed.
                PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
                Engine.Output("store: purchase " + id + " " + result.ToString().ToLowerInvariant());
            }
            else if (answer == NextPurchase.Duplicate)
            {
                Engine.Output("store: purchase " + id + " failed: duplicate transaction");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
            }
            else
            {
                Engine.Output("store: purchase " + id + " declined (unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private class Controller : IStoreController
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public Controller(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                Purchase(listener, product);
            }
        }

        private class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            // Restoring is the Apple store's; this store restores nothing and answers false.
            public void RestoreTransactions(Action<bool> callback)
            {
                Engine.Output("store: restore transactions: none");
                callback(false);
            }
        }
    }
}
