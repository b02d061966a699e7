/*
 * Settings dialog with a back button, music and sound switches, a credits button and a
 * restore-purchases button. Show opens it and starts a fade-in animation. Hide and the back button
 * play the hide animation and only close the dialog once its wait ends. The switches read and
 * write stored volumes, and a switch that is on means that channel is muted. Restoring purchases
 * picks a store extension by platform and reports through OnTransactionsRestored, which records
 * owned products and shows a result dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.IAPButton;
using UnityEngine.Events;

public class SettingMenu : Dialog<SettingMenu>
{

	[Header("Buttons")]
	public Button buttonBack;        // Back to main menu.
	public Button buttonRestoreIAP;  // Restore IAP.
	public Button buttonCredits;     // Show credits.

	[Header("Sounds")]
	public Switch musicSwitch;        // Play music or not.
	public Switch soundSwitch;        // Play sound or not.

	void Start()
	{	
		// Add listener to some controls.
		if (buttonBack != null)
		{
			buttonBack.onClick.AddListener(Hide);
		}
		// On means muted: a stored volume of 0 or less turns the switch on.
		musicSwitch.isOn =  PlayerPrefsManager.GetMusicVolume() <= 0;
		soundSwitch.isOn =  PlayerPrefsManager.GetSoundVolume() <= 0;
		musicSwitch.onValueChanged.AddListener(OnMusicToggle);
		soundSwitch.onValueChanged.AddListener(OnSoundToggle);
		buttonRestoreIAP.onClick.AddListener(OnClickButtonRestoreIAP);
		buttonCredits.onClick.AddListener(() => CreditsMenu.Show());
	}
	
	public static new void Show()
	{
		Open();
		// Relies on Open having created the instance, since the animation runs on it.
		Dialog<SettingMenu>.Instance.PlayShowAnimation();
		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_SETTINGS);
	}
	
	public static void Hide()
	{		
		Dialog<SettingMenu>.Instance.PlayHideAnimation();
	}

	void OnMusicToggle(bool isOn)
	{
		// Volume is only ever 0 or 1, and the event is raised even when the stored value is
		// unchanged.
		var volume = isOn ? 0 : 1;
		if (PlayerPrefsManager.GetMusicVolume() != volume)
		{
			PlayerPrefsManager.SetMusicVolume(volume);
		}

		// Order important.
		GlobalEventsTrigger.OnMusicVolumeChangedTrigger(volume);
	}

	void OnSoundToggle(bool isOn)
	{
		// Same mapping as music: on gives 0, off gives 1.
		var volume = isOn ?0:1 ;
		if (PlayerPrefsManager.GetSoundVolume() != volume)
		{
			PlayerPrefsManager.SetSoundVolume(volume);
		}

		// Order important.
		GlobalEventsTrigger.OnSoundVolumeChangedTrigger(volume);
	}
	
	void OnClickButtonRestoreIAP()
	{		
		// The first branch calls RestoreTransactions without a callback, so no result dialog
		// follows from it; the next two pass OnTransactionsRestored directly.
		if (Application.platform == RuntimePlatform.WSAPlayerX86
			|| Application.platform == RuntimePlatform.WSAPlayerX64
			|| Application.platform == RuntimePlatform.WSAPlayerARM)
		{
			// For standalone Windows Store apps we must call restore on the
			// instance of IMicrosoftExtensions.
			IAPButtonStoreManager.Instance.ExtensionProvider.GetExtension<IMicrosoftExtensions>().RestoreTransactions();
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer
			|| Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.tvOS)
		{
			// Call RestoreTransactions on the IAppleExtensions interface.
			IAPButtonStoreManager.Instance.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
		}
		else if (Application.platform == RuntimePlatform.Android && StandardPurchasingModule.Instance().appStore == AppStore.SamsungApps)
		{
			// Call RestoreTransactions on the ISamsungAppsExtensions interface.
			IAPButtonStoreManager.Instance.ExtensionProvider.GetExtension<ISamsungAppsExtensions>().RestoreTransactions(OnTransactionsRestored);
		}
		else if (Application.platform == RuntimePlatform.Android && StandardPurchasingModule.Instance().appStore == AppStore.CloudMoolah)
		{
			// Call RestoreTransactionID on the IMoolahExtension interface.
			// The argument type is RestoreTransactionIDState.
			IAPButtonStoreManager.Instance.ExtensionProvider.GetExtension<IMoolahExtension>().RestoreTransactionID((restoreTransactionIDState) => {
				// Any state other than RestoreFailed or NotKnown counts as success.
				OnTransactionsRestored(
					restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed
					&& restoreTransactionIDState != RestoreTransactionIDState.NotKnown);
			});
		}
		else
		{
			Debug.LogWarning(Application.platform.ToString() + " is not a supported platform for the Codeless IAP restore button");

			// Unsupported platforms only log a warning, except Android, which also shows a notice
			// dialog.
			if (Application.platform == RuntimePlatform.Android)
			{
				var message = "We will automatically restore purchases for your Android phone!\n" 
				              + "Please ensure you sign into Google Play with the same Google account you used to buy them.";
				new DialogBuilder().SetTitle($"NOTICE").SetMessage(message).Show();
			}
		}
	}
	
	void OnTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored: " + success);
		var message = success ? "Restored purchases successful!" : "Something went wrong.\nTry again later!";
		
		try
		{
			// Marks each product that has a receipt as owned, keyed by its product id; any
			// exception while reading the store is swallowed, so the result dialog still shows.
			foreach (var product in IAPButtonStoreManager.Instance.StoreController.products.all)
			{
				if (product.hasReceipt)
				{
					PlayerPrefsManager.SetBool(product.definition.id, true);
				}
			}

		}
		catch (System.Exception)
		{
		}

					
		// The title is SUCCESS or FAIL to match the message.
		new DialogBuilder().SetTitle($"{(success?"SUCCESS":"FAIL")}").SetMessage(message).Show();		
	}

	private void PlayShowAnimation()
	{
		StartCoroutine(ExecuteShowAnim());
	}

	private IEnumerator ExecuteShowAnim()
	{
		Animator anim = GetComponent<Animator>();
		// Hide popup to prevent show ugly popup animation.
		if (GetComponent<CanvasGroup>() != null)
		{
			// Alpha stays at 0 for a 0.1 second wait before show_menu plays.
			GetComponent<CanvasGroup>().alpha = 0;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		if (anim != null)
		{
			anim.Play("show_menu");
		}
	}
	
	private void PlayHideAnimation()
	{
		StartCoroutine(ExecuteHideAnim());	
	}

	private IEnumerator ExecuteHideAnim()
	{
		Animator anim = GetComponent<Animator>();
		float clipLength = 0.5f;
		if (anim != null)
		{
			anim.Play("hide_menu");
		}
		
		// Waits the 0.5 second clip length plus another 0.5 seconds, 1 second in all, before
		// Close, whether or not an Animator exists.
		yield return new WaitForSeconds(clipLength + 0.5f);
		Close();
	}
}
