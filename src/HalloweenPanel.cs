/*
 * Drives the menu button that opens the mini-game. A coroutine polls state: while a free turn
 * remains or the cooldown since the last recorded play has passed, it enables the button and its
 * animation, otherwise it shows a countdown. Clicking counts the play in PlayerPrefs, spends a
 * free turn if one is left, loads the mini-game scene and logs a start event.
 */
using Firebase.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HalloweenPanel : MonoBehaviour
{
	public TextMeshProUGUI timeText;
	public GameObject textFrame;
	public Button btnQuest;
	public int halloweenModeFreeTurns = RemoteSettingsConfig.MiniGameFreeTurn;
	public float halloweenModeDelayTime = RemoteSettingsConfig.MiniGameDelayTime;

	private string formatTimeStr = "{0}s";
	private Animator animator;

	/// <summary>
	/// Stored in PlayerPrefs; until first written it reads as the configured
	/// halloweenModeFreeTurns.
	/// </summary>
	int FreeTurn
	{
		get
		{
			return PlayerPrefs.GetInt("HALLOWEEN_FREE_TURNS", halloweenModeFreeTurns);
		}
		set
		{
			PlayerPrefs.SetInt("HALLOWEEN_FREE_TURNS", value);
		}
	}

	float TimeSinceLastPlaying
	{
		get
		{
			return TimeUtilities.GetTotalSeconds2017() - PlayerPrefsManager.GetLastHalloweenPlay();
		}
	}

	/// <summary>
	/// Free turns take priority; with none left, play is allowed only once the delay has elapsed.
	/// </summary>
	bool CanPlay
	{
		get
		{
			if (FreeTurn > 0)
			{
				return true;
			}

			return TimeSinceLastPlaying >= halloweenModeDelayTime;
		}
	}

	void Start()
	{
		btnQuest.onClick.AddListener(HandleOnClickedBtnQuest);
		animator = GetComponentInChildren<Animator>();
	}

	void OnEnable()
	{
		StartCoroutine(Execute());

		if (PlayerPrefsManager.GetCompletedStage() >= 1 || PlayerPrefsManager.GetCompletedLevel() >= 1)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	IEnumerator Execute()
	{
		while (true)
		{
			if (CanPlay)
			{
				if (!btnQuest.IsInteractable())
				{
					btnQuest.interactable = true;
				}

				timeText.text = "Trick Or Treat";

				if (animator != null)
				{
					animator.enabled = true;
				}
			}
			else
			{
				if (btnQuest.IsInteractable())
				{
					btnQuest.interactable = false;
				}

				// Remaining cooldown, clamped at zero; e.g. delay 3600 with 600 elapsed gives 3000
				// s, shown as 00:50:00.
				float freeTurnDelayTime = Mathf.Max(0, halloweenModeDelayTime - TimeSinceLastPlaying);
				TimeSpan t = TimeSpan.FromSeconds(freeTurnDelayTime);
				timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
					t.Hours,
					t.Minutes,
					t.Seconds);

				if (animator != null)
				{
					animator.enabled = false;
				}
			}

			// Real-time wait, so the display keeps refreshing when Time.timeScale is zero.
			yield return new WaitForSecondsRealtime(0.3f);
		}
	}

	private void HandleOnClickedBtnQuest()
	{
		int miniGamePlayTime = PlayerPrefs.GetInt("minigame_play_time", 0);
		// Pre-increment, so the stored count and the logged value both include this play.
		PlayerPrefs.SetInt("minigame_play_time", ++miniGamePlayTime);

		if (FreeTurn > 0)
		{
			FreeTurn--;
		}

		SceneLoader.Load("MiniGame", true);

		Firebase.Analytics.Parameter[] parameters = {
					new Firebase.Analytics.Parameter("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel())),
					new Firebase.Analytics.Parameter("minigame_play_time", miniGamePlayTime)
				};

		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_START_MINIGAME, parameters);

	}

}
