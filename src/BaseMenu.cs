/*
 * Gives a menu one overlay notification panel. Showing it dims this menu's own CanvasGroup and
 * blocks its input. The back key or an OK button hides the panel and restores the menu.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{

	protected CanvasGroup showingNotificationPanel;


	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Home))
			onHomePressed();

		if (Input.GetKeyDown(KeyCode.Escape))
			onBackPressed();
	}

	public virtual bool onBackPressed()
	{
		if (showingNotificationPanel != null) {
			HideNotificationPanel (showingNotificationPanel);
			return true;
		}

		return false;
	}

	protected virtual void onHomePressed()
	{
	}

	protected void ShowNotificationPanel(CanvasGroup notificationPanel)
	{
		GetComponent<CanvasGroup> ().alpha = .3f;
		GetComponent<CanvasGroup> ().interactable = GetComponent<CanvasGroup> ().blocksRaycasts = false;

		notificationPanel.alpha = 1;
		notificationPanel.interactable = notificationPanel.blocksRaycasts = true;
		// Only one panel is tracked; showing another replaces this reference.
		showingNotificationPanel = notificationPanel;
	}

	protected void HideNotificationPanel(CanvasGroup notificationPanel)
	{
		notificationPanel.alpha = 0;
		notificationPanel.interactable = notificationPanel.blocksRaycasts = false;

		GetComponent<CanvasGroup> ().alpha = 1;
		GetComponent<CanvasGroup> ().interactable = GetComponent<CanvasGroup> ().blocksRaycasts = true;

		showingNotificationPanel = null;
	}

	public void NotificationOkButtonClickEvent(CanvasGroup notification)
	{
		HideNotificationPanel(notification);
	}
}
