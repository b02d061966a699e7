using System;
using Newtonsoft.Json;

/// <summary>
/// One quest: a counter with rising targets, each paying its own rewards once claimed. The count
/// goes on across targets, so with targets 50 and 200 the second one is reached at 200 in all.
/// Progress and claims are saved under the quest's id.
/// </summary>
[Serializable]
public class BaseQuestInfoItem
{
    public string id;
    public string title;
    public int iconIndex;
    public QuestType questType;
    public QuestTargetData[] questTargets;

    private QuestItemSaveData saveData;

    private string SaveKey
    {
        get { return "quest_" + id; }
    }

    private QuestItemSaveData SaveData
    {
        get
        {
            if (saveData == null)
            {
                Load();
            }
            return saveData;
        }
    }

    public string RealTitle
    {
        get { return string.Format(title, CurrentTargetValue.ToString("N0")); }
    }

    public float CurrentTargetValue
    {
        get { return questTargets[SaveData.CurrentTargetIndex].target; }
    }

    public QuestReward[] QuestRewards
    {
        get { return questTargets[SaveData.CurrentTargetIndex].questRewards; }
    }

    public bool IsCurrentQuestTargetRewarded
    {
        get { return SaveData.QuestTargetsRewarded[SaveData.CurrentTargetIndex]; }
    }

    /// <summary>
    /// Capped at the current target, for example 57 of a target of 50 reads 50.
    /// </summary>
    public float GetCurrentProgress()
    {
        return Math.Min(SaveData.CurrentProgressValue, CurrentTargetValue);
    }

    public bool IsCompleteCurrentTarget()
    {
        return SaveData.CurrentProgressValue >= CurrentTargetValue;
    }

    public bool IsRewardedAllTarget()
    {
        return SaveData.QuestTargetsRewarded.TrueForAll(rewarded => rewarded);
    }

    /// <summary>
    /// Marks the current target claimed and moves on to the next one; the caller pays the rewards.
    /// </summary>
    public void GainRewardQuest()
    {
        if (!IsCompleteCurrentTarget() || IsCurrentQuestTargetRewarded)
        {
            return;
        }

        SaveData.QuestTargetsRewarded[SaveData.CurrentTargetIndex] = true;
        if (SaveData.CurrentTargetIndex < questTargets.Length - 1)
        {
            SaveData.CurrentTargetIndex++;
        }

        Save();
    }

    /// <summary>
    /// Returns true when this progress reaches the current target.
    /// </summary>
    public bool AddProgress(float amount)
    {
        if (IsRewardedAllTarget())
        {
            return false;
        }

        bool wasCompleted = IsCompleteCurrentTarget();
        SaveData.CurrentProgressValue += amount;
        Save();

        return !wasCompleted && IsCompleteCurrentTarget();
    }

    private void Load()
    {
        string json = PlayerPrefsManager.GetString(SaveKey, string.Empty);
        saveData = string.IsNullOrEmpty(json) ? new QuestItemSaveData() : JsonConvert.DeserializeObject<QuestItemSaveData>(json);

        while (saveData.QuestTargetsRewarded.Count < questTargets.Length)
        {
            saveData.QuestTargetsRewarded.Add(false);
        }
    }

    private void Save()
    {
        PlayerPrefsManager.SetString(SaveKey, JsonConvert.SerializeObject(SaveData));
    }
}
