// Stand-in for Unity IAP (Codeless IAP): CodelessIAPStoreListener, a billing stand-in that answers
// unpaid: every purchase fails unless a test switched StandardPurchasingModule.TestPaid on (not the real SDK).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener
    {
        readonly List<global::UnityEngine.IAPButton> buttons = new List<global::UnityEngine.IAPButton>();
        readonly TestStore store;
        int transactions;

        internal CodelessIAPStoreListener()
        {
            store = new TestStore(this);
        }

        public static CodelessIAPStoreListener Instance
        {
            get { return PurchasingRunner.Get().listener; }
        }

        internal static CodelessIAPStoreListener Existing
        {
            get
            {
                PurchasingRunner runner = PurchasingRunner.Current;
                return runner != null ? runner.listener : null;
            }
        }

        public IStoreController StoreController
        {
            get { return store; }
        }

        public IExtensionProvider ExtensionProvider
        {
            get { return store; }
        }

        /// <summary>
        /// Products come only from the ids on the buttons registered so far, which are read by
        /// store.products. An id that no button has carried gives null, where a real store answers
        /// from its catalog.
        /// </summary>
        public Product GetProduct(string productID)
        {
            return store.products.WithID(productID);
        }

        public void InitiatePurchase(string productID)
        {
            Product product = GetProduct(productID);
            // The product is looked up now, but the answer comes on the next frame. If no button
            // has this id, that answer is a failure.
            PurchasingRunner.NextFrame(() => FinishPurchase(productID, product));
        }

        internal void AddButton(global::UnityEngine.IAPButton button)
        {
            if (!buttons.Contains(button))
            {
                buttons.Add(button);
            }
        }

        internal void RemoveButton(global::UnityEngine.IAPButton button)
        {
            buttons.Remove(button);
        }

        // Buttons may get their productId after OnEnable, so products are taken from them when read.
        internal void AddButtonProducts(ProductCollection collection)
        {
            foreach (global::UnityEngine.IAPButton button in buttons)
            {
                if (!string.IsNullOrEmpty(button.productId) && collection.WithID(button.productId) == null)
                {
                    collection.Add(new Product(new ProductDefinition(button.productId, button.productId)));
                }
            }
        }

        void FinishPurchase(string productID, Product product)
        {
            var targets = buttons.FindAll(b => b != null && b.productId == productID);
            if (product != null && StandardPurchasingModule.TestPaid)
            {
                transactions++;
                product.transactionID = "TEST." + transactions;
                // The receipt has the shape of a Unity IAP receipt, with Store, TransactionID and
                // Payload, but it names a test store and carries an empty Payload. Transaction ids
                // run TEST.1, TEST.2 and so on, counted per listener.
                product.receipt = "{\"Store\":\"TestStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                foreach (global::UnityEngine.IAPButton button in targets)
                {
                    button.ProcessPurchase(product);
                }
                return;
            }

            // Without TestPaid, a known product fails with PaymentDeclined and an unknown id fails
            // with ProductUnavailable, with a null product.
            PurchaseFailureReason reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            Debug.Log("Purchase failed: " + productID + ", " + reason);
            foreach (global::UnityEngine.IAPButton button in targets)
            {
                button.OnPurchaseFailed(product, reason);
            }
        }
    }
}
