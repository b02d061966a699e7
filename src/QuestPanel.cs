/*
 * Shows the quest button only after the player has completed a level or stage, and keeps its
 * notification badge in step with the count of completed quests.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class QuestPanel : MonoBehaviour {

	public GameObject questNotification;

	// Use this for initialization
	void Start () {

		if (PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

	}

	public void OpenQuestMenu() {
		QuestMenu.Show();
	}

    public void OnBecameVisible()
    {
		// Visibility is checked again each time this runs, not only in Start.
		gameObject.SetActive (PlayerPrefsManager.GetCompletedLevel () > 0 || PlayerPrefsManager.GetCompletedStage () > 0);
		if (questNotification == null || !gameObject.active)
			return;
		int completedQuest = GameQuestManager.Instance.GetCompletedQuestCount ();
		TextMeshProUGUI tmp = questNotification.GetComponentInChildren<TextMeshProUGUI> ();
		if (tmp != null) {
			tmp.text = completedQuest.ToString ();
		}
		// The badge shows the count and is hidden when the count is zero or less.
		if (completedQuest <= 0) {
			questNotification.gameObject.SetActive (false);
		} else {
			questNotification.gameObject.SetActive (true);
		}
    }

}
