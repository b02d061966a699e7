/*
 * Shows the levels of one stage and starts a level when one is clicked. Show stores the stage
 * before Init, so the title and the buttons use it. Init points the top bar's back, ruby and gold
 * actions at this menu and lays out the buttons. Picking a level saves the selected stage and
 * level, then opens the equip menu for them.
 */
using UnityEngine;

public class StageMenu : Menu<StageMenu>
{
    public TopBarMenu topBarMenu;
    public LevelButton[] levelButtons;

    [Header("Default level button images")]
    public Sprite unlockedImage;
    public Sprite lockedImage;
    public Sprite lockedPressedImage;
    public Sprite starOn;
    public Sprite starOff;

    private int stage;

    public static void Show(int stage)
    {
        Open();
        Instance.stage = stage;
        Instance.Init();
    }

    public static void Hide()
    {
        Close();
    }

    private void Init()
    {
        topBarMenu.BtnLeftAction = OnBackPressed;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;
        topBarMenu.SetTitle(string.Format("STAGE {0}", stage));

        ShowLevels();
    }

    /// <summary>
    /// Levels up to the first unfinished one are open: with progress 0 and 3, stage 1 opens levels
    /// 1 to 4 and every later stage is locked. Buttons beyond the stage's level count are hidden.
    /// </summary>
    private void ShowLevels()
    {
        // Stages are 1-based, so stage 1 reads entry 0; a stage past the end of levelOfStages
        // throws.
        int levelCount = GameConfig.Instance.levelOfStages[stage - 1];
        int completedStage = PlayerPrefsManager.GetCompletedStage();
        int completedLevel = PlayerPrefsManager.GetCompletedLevel();

        for (int i = 0; i < levelButtons.Length; i++)
        {
            int level = i + 1;
            LevelButton levelButton = levelButtons[i];

            levelButton.gameObject.SetActive(level <= levelCount);
            if (level > levelCount)
                continue;

            // Earlier stages are fully open; e.g. with a completed stage of 1 and a completed
            // level of 5, stage 1 is open throughout, stage 2 opens levels 1 to 6, and stage 3 is
            // locked.
            bool isLocked = stage - 1 > completedStage || (stage - 1 == completedStage && level > completedLevel + 1);

            levelButton.SetDefaultImages(unlockedImage, lockedImage, lockedPressedImage, starOn, starOff);
            levelButton.SetTitle(level.ToString());
            levelButton.SetLocked(isLocked);

            if (!isLocked)
            {
                // Stars are set only on open levels.
                levelButton.SetStars(LevelManager.Instance.GetStars(stage, level));
            }

            // The buttons are reused on every Show, so old listeners are cleared; level is
            // declared inside the loop, so each lambda reports its own button's number.
            levelButton.GetButton().onClick.RemoveAllListeners();
            levelButton.GetButton().onClick.AddListener(() => OnLevelButtonClick(level));
        }
    }

    private void OnLevelButtonClick(int level)
    {
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);

        EquipMenu.ShowEquip(stage, level);
    }

    private void OnRubyButtonClick()
    {
        BankMenu.Show("stage_menu_topbar_ruby");
    }

    private void OnGoldButtonClick()
    {
        BankMenu.Show("stage_menu_topbar_gold");
    }
}
