/*
 * Renders one quest row: its number, title, icon, reward badges, progress text and bar, and a
 * claim button. SetQuest caches the quest so that Refresh can redraw the row from the same data.
 */
using AddComponent;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

 

#pragma warning disable 649

public class ListQuestItem : ListItemBase
{

	[SerializeField]
	private TextMeshProUGUI _title;

	[SerializeField]
	private Button _claim;

	[SerializeField]
	private TextMeshProUGUI _completed;

	[SerializeField]
	private Slider _progress;

	public TextMeshProUGUI textNumber;
	public GameObject goldReward;
	public GameObject rubyReward;
	public GameObject rewardPanel;
	public Image icon;

	private BaseQuestInfoItem cacheQuestItem;

	public void SetQuest(BaseQuestInfoItem item)
	{
		cacheQuestItem = item;

		HandleRewardText(item.QuestRewards);
		SetIcon(item.iconIndex);

		// Rows are numbered from 1, so Index 0 shows "1".
		textNumber.text = (Index+1).ToString();

		rewardPanel.SetActive(true);
		_claim.gameObject.SetActive(true);

		_title.text = item.RealTitle;
		// The claim button starts disabled with gray text and is only enabled below, when the
		// current target is complete.
		_claim.interactable = false;
		// N0 formats with group separators and no decimals, so in an English culture 1500 of 2000
		// shows "1,500/2,000".
		_completed.text = item.GetCurrentProgress().ToString("N0") + "/" + item.CurrentTargetValue.ToString("N0");

		// set value for progress bar
		_progress.value = item.GetCurrentProgress() / item.CurrentTargetValue;

		_claim.GetComponentInChildren<TextMeshProUGUI>().color = Color.gray;

		// Once every target is rewarded, the row shows COMPLETED with a full bar and hides the
		// claim button and the rewards.
		if (item.IsRewardedAllTarget()) {
			_completed.text = "COMPLETED";
			_progress.value = 1;
			_claim.gameObject.SetActive(false);
			rewardPanel.SetActive(false);
			return;
		}

		if (item.IsCompleteCurrentTarget()) {
			_claim.interactable = true;
			_claim.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
		}


	}

	void SetIcon(int index)
	{
		icon.sprite = GameQuestManager.Instance.GetIcon(index);
	}

	private void HandleRewardText(QuestReward[] questRewards)
	{
		// Both badges are hidden first so a reused row does not keep rewards from an earlier
		// quest; each badge's amount goes to its child named "Text".
		goldReward.SetActive(false);
		rubyReward.SetActive(false);

		for (int i = 0; i < questRewards.Length; i++)
		{

			switch (questRewards[i].rewardType)
			{
				case QuestRewardType.Gold:
					goldReward.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = questRewards[i].amount.ToString();
					goldReward.SetActive(true);
					break;
				case QuestRewardType.Ruby:
					rubyReward.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = questRewards[i].amount.ToString();
					rubyReward.SetActive(true);
					break;
			}
		}
	}

	public override void Refresh()
	{
		SetQuest(cacheQuestItem);
	}
}
