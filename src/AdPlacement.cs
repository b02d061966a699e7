/// <summary>
/// Places in the game that show an ad, each tagged with the ad type it is served as.
/// </summary>
public enum AdPlacement
{
	[AdType(AdType.Rewarded)]
	Default,

	[AdType(AdType.Rewarded)]
	Cinema,

	[AdType(AdType.Rewarded)]
	Revive,

	[AdType(AdType.Rewarded)]
	X2Victory,

	[AdType(AdType.Rewarded)]
	X2GameOver,

	[AdType(AdType.Rewarded)]
	Rewarded,

	[AdType(AdType.Interstitial)]
	FinishLevel,

	[AdType(AdType.Interstitial)]
	FinishMiniGame
}
