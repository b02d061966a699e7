/*
 * Quest screen: lists quests that still have targets to reward, ordered by progress, and pays out
 * a quest's rewards when its row is tapped. QuestList rebuilds the filtered, sorted list on every
 * read, so the row handlers and ShowList work from current quest state. Tapping a row adds gold
 * and rubies, shows the reward popup, advances the quest and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddComponent;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

#pragma warning disable 649

public class QuestMenu : Menu<QuestMenu>
{
	public TopBarMenu topBarMenu;

	[SerializeField]
	private List _list;

	[SerializeField]
	private ListItemBase _listItem;
	
	public GameObject scoreTextRewardPrefab;

	public Vector3 marginPositionTextScore = new Vector3(0f, 0f, 0f);

	public QuestRewardPopup rewardPopup;
	public GameObject textEmpty;

	private List<BaseQuestInfoItem> questList;

	void Start()
	{
		topBarMenu.BtnLeftAction = OnBackPressed;

		// questList must be set before ShowList, since GetQuestItems copies it.
		questList = GameQuestManager.Instance.QuestItems;
		ShowList();
	}

	private List<BaseQuestInfoItem> GetFilteredCompletedQuestList()
	{
		List<BaseQuestInfoItem> list = new List<BaseQuestInfoItem>();
		var allQuests = GameQuestManager.Instance.QuestItems;

		for (var i = 0; i < allQuests.Count; i++)
		{
			if (allQuests[i].IsCurrentQuestTargetRewarded)
			{
				continue;
			}
			list.Add(allQuests[i]);
		}

		return list;
	}

	public static new void Show()
	{
		Open();
		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_QUEST);
	}

	public static void Hide()
	{
		Close();
	}

	private void HandleOnItemLoadedHandler(ListItemBase item)
	{
		(item as ListQuestItem).SetQuest(QuestList[item.Index % QuestList.Count]);
	}

	private void HandleOnItemSelectedHandler(ListItemBase item)
	{
		var completedQuestIndex = item.Index % QuestList.Count;
		var completedQuest = QuestList[completedQuestIndex];

		// Rewards are paid before GainRewardQuest advances the quest. The list is then rebuilt, so
		// the row shows its next target or disappears.
		HandleQuestRewards(completedQuest.QuestRewards);
		completedQuest.GainRewardQuest();
		ShowList();
	}

	private void HandleQuestRewards(QuestReward[] questRewards)
	{
		var goldCount = 0;
		var rubyCount = 0;
		for (int i = 0; i < questRewards.Length; i++)
		{

			switch (questRewards[i].rewardType)
			{
				case QuestRewardType.Gold:
					var goldReward = questRewards[i].amount;
					MoneySystem.Instance.AddGolds((int) goldReward);
					goldCount += Mathf.RoundToInt(goldReward);
					break;
				case QuestRewardType.Ruby:
					var rubyReward = questRewards[i].amount;
					MoneySystem.Instance.AddRubys((int) rubyReward);
					rubyCount += Mathf.RoundToInt(rubyReward);
					break;
			}
		}

		// The popup is activated first, then given the summed gold and ruby totals for this quest.
		rewardPopup.gameObject.SetActive(true);
		rewardPopup.ShowUp(goldCount, rubyCount);
	}

	public void ShowList()
	{
		textEmpty.SetActive(false);
		if (QuestList == null) {
			return;
		}

		var quests = GetQuestItems();

		// The empty-list text only appears when no quest is left; the list is still rebuilt, with
		// zero rows.
		if (quests == null || quests.Count <= 0) {
			textEmpty.SetActive(true);
		}

		this._list.onItemLoaded = this.HandleOnItemLoadedHandler;
		this._list.onItemSelected = this.HandleOnItemSelectedHandler;
		this._list.Destroy();
		this._list.Create(quests.Count, _listItem);
		this._list.gameObject.SetActive(true);
	}

	private List<BaseQuestInfoItem> GetQuestItems()
	{
		List<BaseQuestInfoItem> orderedList = new List<BaseQuestInfoItem>(questList);

		// Drops quests whose targets are all rewarded, then sorts by current progress divided by
		// the current target, highest first.
		orderedList.RemoveAll(item => item.IsRewardedAllTarget() == true);

		orderedList = orderedList.OrderByDescending(item => item.GetCurrentProgress() / item.CurrentTargetValue).ToList();

		return orderedList;

	}

	public List<BaseQuestInfoItem> QuestList {
		get {
			return GetQuestItems();
		}
	}

	void SpawnScoreRewardText(Vector3 position, string text)
	{
		var obj = GameObject.Instantiate(scoreTextRewardPrefab);
		obj.transform.SetParent(transform);
		position.x += marginPositionTextScore.x;
		position.y += marginPositionTextScore.y;
		obj.transform.position = position;
		obj.GetComponent<RewardScoreFloatUI>().SetText(text);
	}
}
