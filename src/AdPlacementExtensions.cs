/*
 * Reads a placement's ad type from the AdTypeAttribute on its enum member.
 */
using UnityEngine;

public static class AdPlacementExtensions
{
    public static AdType GetAdType(this AdPlacement p)
    {
        var attr = p.GetAttribute<AdTypeAttribute>();
        // For a member without the attribute, attr is null and this line throws a
        // NullReferenceException.
        return attr.adType;
    }
}
