// Stand-in for the Google Mobile Ads SDK: AdRequest and its Builder (not the real SDK).
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        readonly List<string> testDevices;
        readonly Dictionary<string, string> extras;

        AdRequest(Builder builder)
        {
            testDevices = new List<string>(builder.testDevices);
            extras = new Dictionary<string, string>(builder.extras);
        }

        public class Builder
        {
            internal readonly List<string> testDevices = new List<string>();
            internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
