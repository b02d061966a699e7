/*
 * Tags an enum member with the ad type it is served as; the internal constructor limits its use to
 * this assembly.
 */
using System;

public class AdTypeAttribute: Attribute
{
    internal AdTypeAttribute(AdType adType)
    {
        this.adType = adType; 
    } 

    public AdType adType { get; private set;} 
}
