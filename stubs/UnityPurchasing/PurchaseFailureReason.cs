// Stand-in for Unity IAP: PurchaseFailureReason (not the real SDK).
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        UserCancelled,
        PaymentDeclined
    }
}
