// Stand-in for Unity IAP: store controller and extension interfaces (not the real SDK).
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// This stub declares only products, unlike the Unity IAP interface, which also has
    /// InitiatePurchase and ConfirmPendingPurchase.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IMicrosoftExtensions : IStoreExtension
    {
        void RestoreTransactions();
    }

    public interface ISamsungAppsExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IMoolahExtension : IStoreExtension
    {
        void RestoreTransactionID(Action<RestoreTransactionIDState> result);
    }

    public enum RestoreTransactionIDState
    {
        NoTransactionRestore,
        RestoreFailed,
        NotKnown
    }
}
