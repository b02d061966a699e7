/// <summary>
/// Banner screen positions, numbered from one, so the enum's default zero matches neither position.
/// </summary>
public enum IronSourceBannerPosition {
	TOP = 1,
	BOTTOM = 2
}
