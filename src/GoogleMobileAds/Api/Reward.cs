/*
 * Carries a rewarded video's reward as a type name and an amount.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public Reward()
        {
        }

        public string Type { get; set; }

        public double Amount { get; set; }
    }
}
