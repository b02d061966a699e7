/*
 * Opens the daily bonus dialog at most once per local calendar day. Start does nothing if today
 * was already claimed and hides the panel for players with no completed level or stage. Otherwise
 * it shows the panel and opens the dialog half a second later. Claim bumps the stored count and
 * records today.
 */
using UnityEngine;
using System.Collections;
using System;

public class DailyBonusPanel : MonoBehaviour {

	void Start () {
		if (!CanClaim())
			return;

		if (PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		StartCoroutine(ShowDialogDelay("auto_claim"));
	}

	public bool CanClaim() {
		
		// An empty default means nothing was claimed yet, so the method returns true; days compare
		// as exact MMddyyyy strings of local time.
		string lastClaimDay = PlayerPrefsManager.GetString("daily_bonus_day", string.Empty);
		string currentDay = System.DateTime.Now.ToString("MMddyyyy");
		
		return !lastClaimDay.Equals(currentDay);
	}
	
	public void Claim()
	{
		int dailyBonusCount = PlayerPrefsManager.GetInt("daily_bonus", 0);
		string currentDay = System.DateTime.Now.ToString("MMddyyyy");
		
		PlayerPrefsManager.SetInt("daily_bonus", dailyBonusCount + 1);
		PlayerPrefsManager.SetString("daily_bonus_day", currentDay);
	}

	private IEnumerator ShowDialogDelay(string referrer)
	{
		yield return new WaitForSeconds(0.5f);

		int dailyBonusCount = PlayerPrefsManager.GetInt("daily_bonus", 0);
		
		// A stored count of zero marks the first bonus.
		bool isFirstBonus = (dailyBonusCount == 0);
		
		DailyBonusMenu.Show(referrer, dailyBonusCount, isFirstBonus);
	}

	public void ShowDialogFromMapMenu()
	{
		StartCoroutine(ShowDialogDelay("map_menu"));
	}
}
