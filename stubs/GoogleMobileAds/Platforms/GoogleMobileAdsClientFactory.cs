// Stand-in for the Google Mobile Ads SDK: GoogleMobileAdsClientFactory, found by MobileAds through
// reflection in Assembly-CSharp (not the real SDK).
using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        public static IMobileAdsClient MobileAdsInstance()
        {
            return new DummyClient();
        }
    }
}
