/// <summary>
/// How a placement's ad is served: as rewarded or as interstitial.
/// </summary>
public enum AdType
{
	Rewarded,
	Interstitial
}
