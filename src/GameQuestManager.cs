/*
 * Quest progress is driven by EventManager. Awake loads the list from JSON and registers eleven
 * handlers, but only on the object that is the Instance. Each handler maps its event to a
 * QuestType, and AddProgress adds the amount to every quest of that type. OnDestroy removes the
 * handlers only when the list was loaded, which is how a copy that never registered is told apart.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the quests listed in Resources/quest_items and moves them on from the game's events for
/// the whole run. A quest that reaches a target is announced by the scene's quest notification,
/// when there is one, and waits in the quest menu to be claimed.
/// </summary>
public class GameQuestManager : SingletonBehaviour<GameQuestManager>
{
    /// <summary>
    /// Resources path given without an extension; Resources.Load&lt;TextAsset&gt; finds the quest
    /// JSON under this name.
    /// </summary>
    public const string QUEST_ITEMS_PATH = "quest_items";

    /// <summary>
    /// Read through GetIcon, which returns null for any index outside the array.
    /// </summary>
    public Sprite[] icons = new Sprite[0];

    /// <summary>
    /// Stays null until Awake runs on the kept instance; every counter and query reads this list.
    /// </summary>
    private List<BaseQuestInfoItem> questItems;

    public List<BaseQuestInfoItem> QuestItems
    {
        get { return questItems; }
    }

    protected override void Awake()
    {
        base.Awake();
        // A copy that is not the Instance stops here with questItems still null, so its OnDestroy
        // removes nothing.
        if (Instance != this)
            return;

        questItems = JsonConvert.DeserializeObject<List<BaseQuestInfoItem>>(Resources.Load<TextAsset>(QUEST_ITEMS_PATH).text);
        RegisterListeners();
    }

    private void OnDestroy()
    {
        if (questItems != null)
        {
            RemoveListeners();
        }
    }

    /// <summary>
    /// Every registration here must be matched in RemoveListeners by the same method, because
    /// RemoveListener finds a delegate by its target and method.
    /// </summary>
    private void RegisterListeners()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.AddListener<OnPlayerCompleteStageLevel>(OnPlayerCompleteStageLevel);
        EventManager.Instance.AddListener<OnReceiveGoldDrop>(OnReceiveGoldDrop);
        EventManager.Instance.AddListener<OnReceiveRubyDrop>(OnReceiveRubyDrop);
        EventManager.Instance.AddListener<OnPlayerReceiveHPDrop>(OnPlayerReceiveHPDrop);
        EventManager.Instance.AddListener<OnPlayerReceiveAmmoDrop>(OnPlayerReceiveAmmoDrop);
        EventManager.Instance.AddListener<OnUpgradeSuccess>(OnUpgradeSuccess);
        EventManager.Instance.AddListener<OnWatchCinemaComplete>(OnWatchCinemaComplete);
        EventManager.Instance.AddListener<OnMiniGameRatFightEnd>(OnMiniGameRatFightEnd);
        EventManager.Instance.AddListener<OnSupportMissileCall>(OnSupportMissileCall);
        EventManager.Instance.AddListener<OnReviveSuccess>(OnReviveSuccess);
    }

    private void RemoveListeners()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.RemoveListener<OnPlayerCompleteStageLevel>(OnPlayerCompleteStageLevel);
        EventManager.Instance.RemoveListener<OnReceiveGoldDrop>(OnReceiveGoldDrop);
        EventManager.Instance.RemoveListener<OnReceiveRubyDrop>(OnReceiveRubyDrop);
        EventManager.Instance.RemoveListener<OnPlayerReceiveHPDrop>(OnPlayerReceiveHPDrop);
        EventManager.Instance.RemoveListener<OnPlayerReceiveAmmoDrop>(OnPlayerReceiveAmmoDrop);
        EventManager.Instance.RemoveListener<OnUpgradeSuccess>(OnUpgradeSuccess);
        EventManager.Instance.RemoveListener<OnWatchCinemaComplete>(OnWatchCinemaComplete);
        EventManager.Instance.RemoveListener<OnMiniGameRatFightEnd>(OnMiniGameRatFightEnd);
        EventManager.Instance.RemoveListener<OnSupportMissileCall>(OnSupportMissileCall);
        EventManager.Instance.RemoveListener<OnReviveSuccess>(OnReviveSuccess);
    }

    /// <summary>
    /// Quests whose current target is reached and not yet claimed.
    /// </summary>
    public int GetCompletedQuestCount()
    {
        // Example: three quests have their targets met and one of them is already rewarded, so the
        // result is 2.
        int count = 0;
        foreach (var item in questItems)
        {
            if (item.IsCompleteCurrentTarget() && !item.IsCurrentQuestTargetRewarded)
            {
                count++;
            }
        }
        return count;
    }

    public Sprite GetIcon(int index)
    {
        if (index < 0 || index >= icons.Length)
        {
            return null;
        }
        return icons[index];
    }

    /// <summary>
    /// A quest notifies when its AddProgress returns true. Several quests of the same type can each
    /// notify from one event.
    /// </summary>
    private void AddProgress(QuestType questType, float amount)
    {
        foreach (var item in questItems)
        {
            if (item.questType != questType)
                continue;

            if (item.AddProgress(amount))
            {
                ShowQuestNotification(item);
            }
        }
    }

    private void ShowQuestNotification(BaseQuestInfoItem item)
    {
        // This is searched on every call rather than cached, so it finds the notification in
        // whichever scene is loaded.
        var notification = FindObjectOfType<QuestNotificationAnimationController>();
        if (notification == null)
            return;

        notification.textDescription.text = item.RealTitle;
        notification.StartAnimation();
    }

    #region Events
    private void On_EnemyDead(OnEnemyDead eventParam)
    {
        // Bosses are recognised only by implementing IBoss; a boss counts toward KillBosses and
        // never toward KillZombies.
        if (eventParam.deadEnemy is IBoss)
        {
            AddProgress(QuestType.KillBosses, 1);
        }
        else
        {
            AddProgress(QuestType.KillZombies, 1);
        }
    }

    private void OnPlayerCompleteStageLevel(OnPlayerCompleteStageLevel eventParam)
    {
        AddProgress(QuestType.CompleteLevels, 1);
        // A level finished without being hurt counts twice: one toward CompleteLevels and one
        // toward CompleteLevelsWithoutHurt.
        if (!eventParam.IsHurt)
        {
            AddProgress(QuestType.CompleteLevelsWithoutHurt, 1);
        }
    }

    private void OnReceiveGoldDrop(OnReceiveGoldDrop eventParam)
    {
        // The event parameter is unused; every pickup adds exactly 1.
        AddProgress(QuestType.CollectGoldDrops, 1);
    }

    private void OnReceiveRubyDrop(OnReceiveRubyDrop eventParam)
    {
        AddProgress(QuestType.CollectRubyDrops, 1);
    }

    private void OnPlayerReceiveHPDrop(OnPlayerReceiveHPDrop eventParam)
    {
        AddProgress(QuestType.CollectHealthDrops, 1);
    }

    private void OnPlayerReceiveAmmoDrop(OnPlayerReceiveAmmoDrop eventParam)
    {
        AddProgress(QuestType.CollectAmmoDrops, 1);
    }

    private void OnUpgradeSuccess(OnUpgradeSuccess eventParam)
    {
        // Any successful upgrade counts once; currentLevel and baseInfor are not read.
        AddProgress(QuestType.UpgradeEquipments, 1);
    }

    private void OnWatchCinemaComplete(OnWatchCinemaComplete eventParam)
    {
        AddProgress(QuestType.WatchCinema, 1);
    }

    private void OnMiniGameRatFightEnd(OnMiniGameRatFightEnd eventParam)
    {
        AddProgress(QuestType.PlayMiniGame, 1);
    }

    // Raised when the call starts and again when the missiles are done; a call counts once.
    private void OnSupportMissileCall(OnSupportMissileCall eventParam)
    {
        if (!eventParam.isCompleted)
        {
            AddProgress(QuestType.CallMissileSupport, 1);
        }
    }

    private void OnReviveSuccess(OnReviveSuccess eventParam)
    {
        AddProgress(QuestType.Revive, 1);
    }
    #endregion
}
