// Stand-in for the Google Mobile Ads SDK: AdSize and AdPosition (not the real SDK).
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }
}
