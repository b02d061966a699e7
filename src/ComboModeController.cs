/*
 * Drives the combo challenge HUD and its win flow. It picks level data from the saved level index
 * and listens to combo events to update the counter and countdown bar. On reaching the goal it
 * rewards the player, drains the bar and plays the success animation, then declares victory and
 * saves the next level. IsCompleted is shared by the handlers so nothing updates after the goal is
 * hit or the combo breaks. A break fails the challenge through MakeGameOver, which plays the fail
 * animation before the game-over call.
 */
using DG.Tweening;
using Malee;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComboModeController : InstanceManager<ComboModeController>
{
    private const string ComboMode_CurrentLevel = "combo_mode_current_level";

    [Header("Refs")]
    public TextMeshProUGUI textCombo;
    public Image countDownBar;
    public GameObject panelCombo;

    public GameObject animationFail;
    public GameObject animationSuccess;

    [Header("Avatar")]
    public Image avatar;
    public List<Sprite> avatars;

    [Header("Options")]
    [ReorderableList]
    public ComboModeDataGroup ComboModeDataGroup;

    [Header("Test")]
    public bool IsTesting;
    public int indexTest;

    private ComboModeData comboModeData;
    public ComboModeData ComboModeData
    {
        // Re-evaluated on every access, so it follows the saved level: after AddCurrentLevel the
        // getter returns the next entry.
        get { return ComboModeDataGroup[GetLevelIndex()]; }
    }

    /// <summary>
    /// -1 means not yet rolled; once rolled, the random index stays fixed for this instance.
    /// </summary>
    private int randomIndex = -1;

    private int GetLevelIndex()
    {
        if (randomIndex == -1)
        {
            randomIndex = UnityEngine.Random.Range(0, ComboModeDataGroup.Count);
        }

        var levelIndex = GetCurrentLevel();
        // Past the last entry the random pick is reused, so every call agrees: with 5 entries and
        // saved level 7, each call returns the same randomIndex.
        if (levelIndex >= ComboModeDataGroup.Count)
        {
            return randomIndex;
        }
        else
        {
            return levelIndex;
        }
    }

    public bool IsCompleted
    {
        get;
        set;
    }

    private int currentLevel;

    void Awake()
    {
        base.Awake();
        currentLevel = GetLevelIndex();

        // The level's loadout, which EquipWeaponTest builds when it starts.
        EquipWeaponTest equip = InstanceManager<EquipWeaponTest>.Instance;
        equip.weaponTestingForms = ComboModeData.weapons.weaponTestingForms;
        equip.itemTestingForms = ComboModeData.weapons.itemTestingForms;
        equip.attributeTestingForms = ComboModeData.weapons.attributeTestingForms;
        equip.bonusAttributeTestingForms = ComboModeData.weapons.bonusAttributeTestingForms;
        equip.itemVisionTestingForms = ComboModeData.weapons.itemVisionTestingForms;
    }

    protected void Start()
    {
        EventManager.Instance.AddListener<OnComboModified>(OnComboModified);
        EventManager.Instance.AddListener<OnComboCountDown>(OnComboCountDown);
        EventManager.Instance.AddListener<OnComboBreak>(OnComboBreak);
        EventManager.Instance.AddListener<OnGamePlayStart>(OnGamePlayStart);

        ComboController.Instance.SpecificEnemyType = ComboModeData.specificEnemyType;
        ChangeTargetAvatar();
        PopupComboInformations.Show(new OpCoin { gold = ComboModeData.TotalGold });

        Menu<GamePlayMenu>.Instance.SetActiveScorePanel(false);
    }

    private void ChangeTargetAvatar()
    {
        // Hidden first so enemy types without a sprite mapping show no avatar.
        avatar.transform.parent.gameObject.SetActive(false);
        if (avatars.Count <= 0)
        {
            return;
        }

        switch (ComboModeData.specificEnemyType)
        {
            // Sprite order in avatars is Dog, Bat, Bomber at indexes 0, 1, 2.
            case EnemyType.Zombie_Dog:
                avatar.sprite = avatars[0];
                avatar.transform.parent.gameObject.SetActive(true);
                break;
            case EnemyType.Zombie_Bat:
                avatar.sprite = avatars[1];
                avatar.transform.parent.gameObject.SetActive(true);
                break;
            case EnemyType.Zombie_Bomber:
                avatar.sprite = avatars[2];
                avatar.transform.parent.gameObject.SetActive(true);
                break;
        }
    }

    private void OnGamePlayStart(OnGamePlayStart param)
    {
        SetCountDownBar(0);
        SetTextCombo(0);
    }

    private void OnComboModified(OnComboModified param)
    {
        // The combo can keep rising after the goal; this guard stops the goal from firing twice,
        // e.g. with goal 20, combo 21 is ignored.
        if (IsCompleted)
        {
            return;
        }

        SetTextCombo(param.currentCombo);
        if (param.currentCombo >= ComboModeData.Goal)
        {
            // reach goal
            OnReachComboGoal();
            EventManager.Instance.TriggerEvent(new OnComboModeReached()
            {
                amount = ComboModeData.Goal,
            });
        }
    }

    private void OnReachComboGoal()
    {
        // Reward
        MissileSupportController.Instance.SpawnMissiles();
        Finder.Instance.playerController.SetActiveGodMod(true);

        Menu<GamePlayMenu>.Instance.SetActive(false);

        // Set before the tween so countdown events no longer overwrite the bar while it drains to
        // 0 over one second.
        IsCompleted = true;
        countDownBar.DOFillAmount(0, 1).OnComplete(() =>
        {
            PlayAnimationSuccess(() =>
            {
                Finder.Instance.gamePlayerManager.MakeGameVictory();
                // The saved level only advances after the success animation and the victory call
                // finish.
                AddCurrentLevel();
            });
        });


        Debug.Log("Combo Mode completed");
    }

    private void OnComboCountDown(OnComboCountDown param)
    {
        if (IsCompleted)
        {
            return;
        }
        // Fill fraction of time left, e.g. 3 of 6 seconds remaining fills the bar halfway.
        SetCountDownBar(param.timeLeft / param.totalDuration);
    }

    private void SetCountDownBar(float amount)
    {
        countDownBar.fillAmount = amount;
    }

    private void SetTextCombo(int current)
    {
        textCombo.text = $"Combo:  <color=\"red\">{current}</color>/{ComboModeData.Goal}";
    }

    private void OnComboBreak(OnComboBreak param)
    {
        if (IsCompleted)
        {
            return;
        }

        IsCompleted = true;
        MakeGameOver();
    }

    public void PlayAnimationFail(Action onCompleted)
    {
        StartCoroutine(PlayAnimation(animationFail, onCompleted));
    }

    public void PlayAnimationSuccess(Action onCompleted)
    {
        StartCoroutine(PlayAnimation(animationSuccess, onCompleted));
    }

    IEnumerator PlayAnimation(GameObject obj, Action onCompleted)
    {
        obj.SetActive(true);
        obj.GetComponent<Animator>().Play("Show", -1, 0);

        // Realtime waits keep counting even when Time.timeScale is 0, then a fixed two seconds
        // pass before the callback.
        yield return new WaitForSecondsRealtime(obj.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);
        yield return new WaitForSecondsRealtime(2);
        onCompleted?.Invoke();
    }

    public void MakeGameOver()
    {
        Menu<GamePlayMenu>.Instance.SetActive(false);
        ComboModeController.Instance.PlayAnimationFail(
                () =>
                {
                    Finder.Instance.gamePlayerManager.MakeGameOver();
                });
    }

    private int GetCurrentLevel()
    {
        // Defaults to 0, the first entry, when nothing is saved.
        return PlayerPrefs.GetInt(ComboMode_CurrentLevel, 0);
    }

    private void AddCurrentLevel()
    {
        PlayerPrefs.SetInt(ComboMode_CurrentLevel, GetCurrentLevel() + 1);
    }
}
