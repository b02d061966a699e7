// Stand-in for Unity IAP: the store behind CodelessIAPStoreListener (controller, extensions); restores
// find nothing (not the real SDK).
using System;

namespace UnityEngine.Purchasing
{
    internal class TestStore : IStoreController, IExtensionProvider, IAppleExtensions, IMicrosoftExtensions,
        ISamsungAppsExtensions, IMoolahExtension
    {
        readonly CodelessIAPStoreListener listener;
        readonly ProductCollection collection = new ProductCollection();

        internal TestStore(CodelessIAPStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products
        {
            get
            {
                // Each read adds the ids of the listener's current buttons and never removes any,
                // so ids stay after their buttons go, where a real store fixes its products at
                // initialisation.
                listener.AddButtonProducts(collection);
                return collection;
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions()
        {
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            PurchasingRunner.NextFrame(() => callback(true));
        }

        public void RestoreTransactionID(Action<RestoreTransactionIDState> result)
        {
            PurchasingRunner.NextFrame(() => result(RestoreTransactionIDState.NoTransactionRestore));
        }
    }
}
