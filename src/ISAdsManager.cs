/*
 * Shows an ad for a placement through the scene's ads controller and hands its outcome to the
 * listeners given with the call.
 */
public class ISAdsManager : SingletonBehaviour<ISAdsManager>
{
	public void ShowAd(AdPlacement adPlacement, AdListenerContainer adListenerContainer)
	{
		AdsController adsController = Finder.Instance.adsController;
		adsController.OnAdCompleted = adListenerContainer.OnAdCompleted;
		adsController.ShowAd(adPlacement);
	}
}
