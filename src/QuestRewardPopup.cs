/*
 * Shows a reward with the gold and ruby rows visible only for positive amounts, replays the ShowUp
 * animation and plays the purchase sound; the close button deactivates it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestRewardPopup : MonoBehaviour
{
	public GameObject goldReward;
	public TextMeshProUGUI txtGold;
	public GameObject rubyReward;
	public TextMeshProUGUI txtRuby;
	public Button buttonClose;

	void Awake()
	{
		buttonClose.onClick.AddListener(Hide);
	}

	public void ShowUp(int gold, int ruby)
	{
		goldReward.SetActive(gold > 0);
		// Formatted with separators, e.g. 2500 as "+2,500".
		txtGold.text = "+" + gold.ToString("N0");

		rubyReward.SetActive(ruby > 0);
		txtRuby.text = "+" + ruby.ToString("N0");

		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.Play("ShowUp", -1, 0f);
		}

		SoundManager.Instance.PlaySoundBuySuccess();
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}
}
