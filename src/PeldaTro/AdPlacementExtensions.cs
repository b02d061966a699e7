/*
 * Reads the AdTypeAttribute or AdPosAttribute attached to an AdPlacement enum value through
 * GetAttribute, and returns the ad type or screen position it stores.
 */
namespace PeldaTro
{
    /// <summary>
    /// AdPlacement enum extensions
    /// </summary>
    public static class AdPlacementExtensions
    {
        public static AdType GetAdType(this AdPlacement p)
        {
            var attribute = p.GetAttribute<AdTypeAttribute>();
            return attribute.adType;
        }

        public static AdPos GetAdPos(this AdPlacement p)
        {
            var attribute = p.GetAttribute<AdPosAttribute>();
            return attribute.adPos;
        }
    }
}
