// Stand-in for Unity IAP: hidden runner that holds the store of this run and delivers store
// callbacks on the next frame (not the real SDK).
namespace UnityEngine.Purchasing
{
    internal sealed class PurchasingRunner : StandInRunner<PurchasingRunner>
    {
        internal readonly CodelessIAPStoreListener listener = new CodelessIAPStoreListener();
    }
}
