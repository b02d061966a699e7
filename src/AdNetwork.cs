/// <summary>
/// Ad networks the ads controller can serve from; the remote priority setting names one of them.
/// </summary>
public enum AdNetwork
{
	Admob,
	UnityAds,
	Test
}
