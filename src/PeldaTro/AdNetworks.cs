/*
 * Serializable record pairing an AdNetwork value with a BaseAdsNetwork instance.
 */
using System;
using UnityEngine;

namespace PeldaTro
{
    [Serializable]
    public class AdNetworks
    {
        public AdNetwork type;
        public BaseAdsNetwork adnetwork;
    }
}
