// Stand-in for Unity IAP: StandardPurchasingModule and AppStore (not the real SDK).
namespace UnityEngine.Purchasing
{
    public enum AppStore
    {
        GooglePlay,
        SamsungApps,
        CloudMoolah
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        // stand-in only: code in tests/ alone sets this to make purchases complete (paid).
        public static bool TestPaid;

        StandardPurchasingModule()
        {
            appStore = AppStore.GooglePlay;
        }

        public AppStore appStore { get; private set; }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }
}
