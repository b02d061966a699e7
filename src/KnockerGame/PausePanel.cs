/*
 * Pause overlay with resume and home buttons. Listeners are added on enable and removed on
 * disable, so showing the panel again does not stack handlers. Resume hides the panel and unpauses
 * the game. Home stores the current time as the last mini-game play, which starts the menu's
 * cooldown, then loads the main menu and logs an end event with the kills and gold.
 */
using Firebase.Analytics;
using KnockerGame;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
	public class PausePanel : MonoBehaviour
	{
		public Button btnResume;
		public Button btnHome;

		private void OnEnable()
		{
			btnResume.onClick.AddListener(OnClickedBtnResume);
			btnHome.onClick.AddListener(OnClickedBtnHome);
		}

		private void OnDisable()
		{
			btnResume.onClick.RemoveListener(OnClickedBtnResume);
			btnHome.onClick.RemoveListener(OnClickedBtnHome);
		}

		private void OnClickedBtnHome()
		{
			// This stored time is where HalloweenPanel's cooldown counts from.
			PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());

			gameObject.SetActive(false);
			SceneLoader.Load("MainMenu", true);

			int miniGamePlayTime = PlayerPrefs.GetInt("minigame_play_time", 1);
			Firebase.Analytics.Parameter[] parameters = {
						new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())),
						new Firebase.Analytics.Parameter("minigame_play_time", miniGamePlayTime),
						new Firebase.Analytics.Parameter("minigame_zombies", InstanceManager<ScoreManager>.Instance.CurrentPoint.enemyNumber),
						new Firebase.Analytics.Parameter("minigame_golds", InstanceManager<ScoreManager>.Instance.CurrentPoint.goldNumber),
						new Firebase.Analytics.Parameter("exit_from_pause", "true")
					};
			OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_MINIGAME, parameters);
		}

		private void OnClickedBtnResume()
		{
			gameObject.SetActive(false);
			GameManager.Instance.Pause(false);
		}

	}
}
