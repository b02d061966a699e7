/*
 * Exit confirmation dialog: opening it logs an exit event, the quit button closes it and ends the
 * application, and the rate button logs a click before leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitMenu : Dialog<ExitMenu>
{
	public Button buttonRate;
	public Button buttonQuit;

	void Start()
	{
		if (buttonRate != null) {
			buttonRate.onClick.AddListener(Rate);
		}
		if (buttonQuit != null) {
			buttonQuit.onClick.AddListener(Quit);
		}
	}

	public static new void Show()
	{
		Open();
		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_EXIT);
	}
	
	public static void Hide()
	{
		Close();
	}
	
	public void Quit()
	{
		Close();
		Application.Quit();
	}

	private void Rate()
	{
		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_EXIT_RATE_CLICK);
		// Opens the store listing for the running app's identifier, then closes the dialog.
		Application.OpenURL("market://details?id=" + Application.identifier);
		Close();
	}
}
