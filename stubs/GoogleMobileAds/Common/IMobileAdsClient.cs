// Stand-in for the Google Mobile Ads SDK: IMobileAdsClient (not the real SDK).
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}
