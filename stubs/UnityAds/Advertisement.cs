// Stand-in for the Unity Ads SDK: Advertisement (not the real SDK). Initialising completes on the
// next frame; then every placement is ready, and a shown ad finishes on the next frame.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        public static void Initialize(string gameId)
        {
            UnityAdsRunner runner = UnityAdsRunner.Get();
            UnityAdsRunner.NextFrame(() => runner.initialized = true);
        }

        public static bool IsReady(string placementId)
        {
            UnityAdsRunner runner = UnityAdsRunner.Current;
            return runner != null && runner.initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            UnityAdsRunner.NextFrame(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(result);
                }
            });
        }
    }
}
