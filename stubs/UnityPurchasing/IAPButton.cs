// Stand-in for Unity IAP (Codeless IAP): IAPButton (not the real SDK).
// It lives in UnityEngine, as src/ also names a namespace UnityEngine.Purchasing.IAPButton.
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace UnityEngine
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public static class IAPButtonStoreManager
        {
            public static CodelessIAPStoreListener Instance
            {
                get { return CodelessIAPStoreListener.Instance; }
            }
        }

        public string productId;
        public bool consumePurchase = true;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        void OnEnable()
        {
            CodelessIAPStoreListener.Instance.AddButton(this);
        }

        void OnDisable()
        {
            CodelessIAPStoreListener listener = CodelessIAPStoreListener.Existing;
            if (listener != null)
            {
                listener.RemoveButton(this);
            }
        }

        void PurchaseProduct()
        {
            CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
        }

        /// <summary>
        /// This returns nothing and never reads consumePurchase, while the real IAPButton returns a
        /// PurchaseProcessingResult, Complete or Pending according to that flag.
        /// </summary>
        internal void ProcessPurchase(Product product)
        {
            onPurchaseComplete.Invoke(product);
        }

        internal void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            onPurchaseFailed.Invoke(product, reason);
        }
    }
}
