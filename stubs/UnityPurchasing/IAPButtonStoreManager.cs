// Stand-in for Unity IAP (Codeless IAP): the IAPButtonStoreManager name that src/ imports from the
// UnityEngine.Purchasing.IAPButton namespace (not the real SDK).
namespace UnityEngine.Purchasing.IAPButton
{
    public static class IAPButtonStoreManager
    {
        public static CodelessIAPStoreListener Instance
        {
            get { return CodelessIAPStoreListener.Instance; }
        }
    }
}
