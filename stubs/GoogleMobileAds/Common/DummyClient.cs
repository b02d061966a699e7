// Stand-in for the Google Mobile Ads SDK: DummyClient, the platform client of a device without the
// native SDK; initialising needs no work (not the real SDK).
namespace GoogleMobileAds.Common
{
    public class DummyClient : IMobileAdsClient
    {
        public void Initialize(string appId)
        {
        }
    }
}
