// Stand-in for the Unity Ads SDK: hidden runner that holds this run's ads state and delivers SDK
// callbacks on the next frame (not the real SDK).
namespace UnityEngine.Advertisements
{
    internal sealed class UnityAdsRunner : StandInRunner<UnityAdsRunner>
    {
        internal bool initialized;
    }
}
