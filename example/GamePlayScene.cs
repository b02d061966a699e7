// The GamePlay scene: a level. The level controller holds the design of every stage and level (a background per
// stage, a wave per level) and loads the one the equip menu passed on; the game-play menu the wave reports to.
using UnityEngine;
using UnityEngine.UI;

public static class GamePlayScene
{
    // Levels in each stage, as GameConfig counts them.
    public static readonly int[] LevelOfStages = { 10, 10, 10, 10, 10 };

    public static void Build()
    {
        Build(1);
    }

    // From level 0 on, the intro level of a first run, which the Tutorial scene plays, is there too.
    public static void Build(int firstLevel)
    {
        Make.Add<Finder>("Finder");
        MenuManager menus = Make.Canvas<MenuManager>("Menus");
        GamePlayMenu menu = Make.Ui<GamePlayMenu>("GamePlayMenu", menus.transform);
        menu.uiBossHealthbar = Make.Ui<CanvasGroup>("BossHealthBar", menu.transform).gameObject.AddComponent<UIBossHealthBar>();
        menu.buttonUseMissile = Make.Button("ButtonUseMissile", menu.transform);
        menu.imageIconButtonUseMissile = Make.Ui<Image>("Icon", menu.buttonUseMissile.transform);

        Transform prefabs = MainMenuScene.Prefabs();
        GameLevelController levels = Make.Add<GameLevelController>("GameLevelController");
        levels.stageDesigns = new StageDesign[LevelOfStages.Length];
        for (int stage = 1; stage <= LevelOfStages.Length; stage++)
        {
            StageDesign design = new StageDesign { index = stage, levelDesigns = new LevelDesign[LevelOfStages[stage - 1] + 1 - firstLevel] };
            design.defaultBackground = new GameObject("BackgroundStage" + stage);
            design.defaultBackground.transform.SetParent(prefabs, false);
            for (int level = firstLevel; level <= LevelOfStages[stage - 1]; level++)
            {
                WaveRoot wave = Make.Add<WaveRoot>("WaveStage" + stage + "Level" + level, prefabs);
                wave.levelId = level;
                wave.waves = new GameObject[0];
                design.levelDesigns[level - firstLevel] = new LevelDesign { index = level, enemyWave = wave.gameObject };
            }
            levels.stageDesigns[stage - 1] = design;
        }

        LoadingScene.Door("closed");
    }
}
