/*
 * Loads each quest's saved progress in Awake and then listens to game events. Every event handler
 * ends in AddProgress, which checks the remote switch, adds to the quest, saves it as JSON and,
 * when the quest completes, raises OnInfinityQuestComplete and refills the gauntlet uses once all
 * stones are found. Menus read stone counts and quest rows through the public getters. The shop
 * quest moves only through BuyStone, after rubies are withdrawn. Uses left live in PlayerPrefs,
 * apart from the quest data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Runs the infinity mode: six quests, one per InfinityQuestType, each giving a stone when its goal
/// is reached. The sixth stone completes the gauntlet, which can then be used gauntletTimes times
/// in a level; each use wipes out half of the zombies on the field. Quests move on from the game's
/// events only while the remote settings enable the mode, and progress is saved per quest.
/// </summary>
public class InfinityGauntletManager : SingletonBehaviour<InfinityGauntletManager>
{
    [Serializable]
    public class QuestSetting
    {
        public InfinityQuestType questType;
        public int goal;
        /// <summary>
        /// The placeholders are filled by GetInfinityQuestInfor, which caps the progress at the
        /// goal.
        /// </summary>
        [Tooltip("{0} is the goal, {1} the progress")]
        public string information;
        public Sprite stoneIcon;

        public QuestSetting(InfinityQuestType questType, int goal, string information)
        {
            this.questType = questType;
            this.goal = goal;
            this.information = information;
        }
    }

    public const int TOTAL_STONES = 6;
    private const string GAUNTLET_TIMES_LEFT_KEY = "infinity_gauntlet_times_left";

    public QuestSetting[] questSettings =
    {
        new QuestSetting(InfinityQuestType.KillTotalZombie, 2000, "Kill {0} zombies ({1}/{0})"),
        new QuestSetting(InfinityQuestType.KillTotalBoss, 10, "Defeat {0} bosses ({1}/{0})"),
        new QuestSetting(InfinityQuestType.SpendTotalDamage, 500000, "Deal {0} damage to the zombies ({1}/{0})"),
        new QuestSetting(InfinityQuestType.BuyOnShop, 1, "Buy this stone in the shop"),
        new QuestSetting(InfinityQuestType.WhackTotalMole, 300, "Whack {0} zombies in the mini game ({1}/{0})"),
        new QuestSetting(InfinityQuestType.FinishComboMode, 3, "Reach the combo goal {0} times ({1}/{0})"),
    };

    public int stonePriceRuby = 500;
    public int gauntletTimes = 3;

    public event Action OnBuyStone;

    private readonly Dictionary<InfinityQuestType, InfinityGauntletQuestData> questDatas = new Dictionary<InfinityQuestType, InfinityGauntletQuestData>();

    protected override void Awake()
    {
        base.Awake();
        // A second copy returns before loading or registering anything, so its dictionary stays
        // empty and OnDestroy does not remove listeners it never added.
        if (Instance != this)
            return;

        foreach (var setting in questSettings)
        {
            string json = PlayerPrefsManager.GetString(GetSaveKey(setting.questType), string.Empty);
            // With no save, a quest starts fresh at its goal; otherwise the saved JSON is read
            // back.
            var data = string.IsNullOrEmpty(json) ? new InfinityGauntletQuestData(setting.goal) : JsonConvert.DeserializeObject<InfinityGauntletQuestData>(json);
            // The goal always comes from the inspector settings, so a changed goal also applies to
            // saved progress.
            data.Goal = setting.goal;
            questDatas[setting.questType] = data;
        }

        RegisterListeners();
    }

    private void OnDestroy()
    {
        // Only the copy that loaded data in Awake registered listeners.
        if (questDatas.Count > 0)
        {
            RemoveListeners();
        }
    }

    private void RegisterListeners()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.AddListener<OnPlayerDoDamageToEnemy>(OnPlayerDoDamageToEnemy);
        EventManager.Instance.AddListener<OnMiniGameRatFightZombieDead>(OnMiniGameRatFightZombieDead);
        EventManager.Instance.AddListener<OnComboModeReached>(OnComboModeReached);
    }

    private void RemoveListeners()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(On_EnemyDead);
        EventManager.Instance.RemoveListener<OnPlayerDoDamageToEnemy>(OnPlayerDoDamageToEnemy);
        EventManager.Instance.RemoveListener<OnMiniGameRatFightZombieDead>(OnMiniGameRatFightZombieDead);
        EventManager.Instance.RemoveListener<OnComboModeReached>(OnComboModeReached);
    }

    public bool IsQuestCompleted(InfinityQuestType questType)
    {
        return questDatas[questType].IsCompleted;
    }

    public int GetTotalStones()
    {
        int total = 0;
        foreach (var data in questDatas.Values)
        {
            if (data.IsCompleted)
            {
                total++;
            }
        }
        return total;
    }

    public GauntletQuestInfor GetInfinityQuestInfor(InfinityQuestType questType)
    {
        var setting = Array.Find(questSettings, item => item.questType == questType);
        var data = questDatas[questType];

        // With goal 2000 and progress 2500, the progress is capped to 2000 and the text reads
        // "Kill 2,000 zombies (2,000/2,000)", with group separators from the current culture.
        return new GauntletQuestInfor
        {
            questType = questType,
            information = string.Format(setting.information, data.Goal.ToString("N0"), Mathf.Min(data.Progress, data.Goal).ToString("N0")),
            icon = setting.stoneIcon,
            OnClickButtonGoQuest = () => GoToQuest(questType)
        };
    }

    public List<GauntletQuestInfor> GetGauntletQuestInfors()
    {
        var infors = new List<GauntletQuestInfor>();
        foreach (var setting in questSettings)
        {
            infors.Add(GetInfinityQuestInfor(setting.questType));
        }
        return infors;
    }

    public int GetGauntletTimesLeft()
    {
        // This is 0 until the sixth stone is found, because only AddProgress sets it.
        return PlayerPrefsManager.GetInt(GAUNTLET_TIMES_LEFT_KEY, 0);
    }

    /// <summary>
    /// Spends one use and kills every second zombie still on the field; bosses stand it.
    /// </summary>
    public void ActiveGauntlet()
    {
        PlayerPrefsManager.SetInt(GAUNTLET_TIMES_LEFT_KEY, GetGauntletTimesLeft() - 1);

        var waveRoot = Finder.Instance.gamePlayerManager.waveRoot;
        // Null, inactive and boss enemies are dropped before counting, so bosses never take this
        // damage.
        var zombies = waveRoot.ActiveZombies.FindAll(zombie => zombie != null && zombie.gameObject.activeInHierarchy && !(zombie is IBoss));
        // Every even index dies: with 5 zombies left, indices 0, 2 and 4 are hit, so 3 die.
        for (int i = 0; i < zombies.Count; i += 2)
        {
            zombies[i].TakeDamage(float.MaxValue, new DamageExtraInfomation());
        }
    }

    private void GoToQuest(InfinityQuestType questType)
    {
        switch (questType)
        {
            case InfinityQuestType.BuyOnShop:
                BuyStone();
                break;
            case InfinityQuestType.WhackTotalMole:
                SceneLoader.Load("MiniGame", true);
                break;
            // The kill, damage and combo quests are all played in levels, so they open the stage
            // menu at the selected stage.
            default:
                PopupInfinityQuestInformation.Hide();
                StageMenu.Show(PlayerPrefsManager.GetSelectedStage());
                break;
        }
    }

    private void BuyStone()
    {
        // A bought stone cannot be bought again, so no rubies are taken a second time.
        if (IsQuestCompleted(InfinityQuestType.BuyOnShop))
            return;

        MoneySystem.Instance.WithdrawRubys(stonePriceRuby, (Response response) =>
        {
            // When the withdrawal fails, the bank opens with a tag naming where the player came
            // from.
            if (response.status != MoneySystem.STATUS_SUCCESS)
            {
                BankMenu.Show("infinity_stone");
                return;
            }

            SoundManager.Instance.PlaySoundBuySuccess();
            // The purchase adds one, which reaches the goal of 1 and completes the shop quest.
            AddProgress(InfinityQuestType.BuyOnShop, 1);

            if (OnBuyStone != null)
            {
                OnBuyStone();
            }
        });
    }

    private void AddProgress(InfinityQuestType questType, int amount)
    {
        // While the mode is switched off remotely, no quest moves and nothing is saved.
        if (!RemoteSettingsConfig.InfinityModeEnable)
            return;

        var data = questDatas[questType];
        // A finished quest takes no more progress, so the completion steps below run once per
        // quest.
        if (data.IsCompleted)
            return;

        data.AddProgress(amount);
        // Progress is written after every step, so each damage event causes a PlayerPrefs write.
        PlayerPrefsManager.SetString(GetSaveKey(questType), JsonConvert.SerializeObject(data));

        if (!data.IsCompleted)
            return;

        EventManager.Instance.TriggerEvent(new OnInfinityQuestComplete());

        // The uses are refilled only on the step that completes the last quest, because completed
        // quests return early.
        if (GetTotalStones() >= TOTAL_STONES)
        {
            PlayerPrefsManager.SetInt(GAUNTLET_TIMES_LEFT_KEY, gauntletTimes);
        }
    }

    private string GetSaveKey(InfinityQuestType questType)
    {
        // The enum adds its name, giving keys like "infinity_quest_KillTotalBoss".
        return "infinity_quest_" + questType;
    }

    #region Events
    private void On_EnemyDead(OnEnemyDead eventParam)
    {
        // A boss counts only toward the boss quest, never toward the zombie count.
        if (eventParam.deadEnemy is IBoss)
        {
            AddProgress(InfinityQuestType.KillTotalBoss, 1);
        }
        else
        {
            AddProgress(InfinityQuestType.KillTotalZombie, 1);
        }
    }

    private void OnPlayerDoDamageToEnemy(OnPlayerDoDamageToEnemy eventParam)
    {
        // Damage is rounded to whole points, so a hit of 12.6 adds 13.
        AddProgress(InfinityQuestType.SpendTotalDamage, Mathf.RoundToInt(eventParam.amount));
    }

    private void OnMiniGameRatFightZombieDead(OnMiniGameRatFightZombieDead eventParam)
    {
        AddProgress(InfinityQuestType.WhackTotalMole, 1);
    }

    private void OnComboModeReached(OnComboModeReached eventParam)
    {
        AddProgress(InfinityQuestType.FinishComboMode, 1);
    }
    #endregion
}
