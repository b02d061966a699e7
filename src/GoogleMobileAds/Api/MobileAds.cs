/*
 * Forwards SDK initialization to a platform client that is found at class load by reflection,
 * through a static MobileAdsInstance method on a factory type in the Assembly-CSharp assembly.
 */
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        public MobileAds()
        {
        }

        public static void Initialize(string appId)
        {
            client.Initialize(appId);
        }

        private static IMobileAdsClient GetMobileAdsClient()
        {
            // If that type is missing, GetType returns null and the next call throws, which
            // surfaces as a TypeInitializationException on first use of MobileAds.
            Type type = Type.GetType("GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            var method = type.GetMethod("MobileAdsInstance",
                System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.Public);
            return (IMobileAdsClient)method.Invoke(null, null);
        }
    }
}
