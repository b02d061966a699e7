using System.Collections.Generic;

/// <summary>
/// Keeps the best result of every level and the player's progress through the stages. Stages
/// and levels count from 1. Progress is the number of finished stages (GetCompletedStage) and of
/// finished levels in the stage after them (GetCompletedLevel), so finishing stage 1 level 3
/// saves 0 and 3, and finishing the last level of stage 1 saves 1 and 0.
/// </summary>
public class LevelManager
{
    static LevelManager instance;

    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// A higher score replaces the saved score, gold and rubies; stars only ever go up.
    /// </summary>
    public void SaveIfNewRecord(int stage, int level, int score, int gold, int ruby, int stars)
    {
        string key = GetLevelKey(stage, level);

        if (score > PlayerPrefsManager.GetInt(key + "_score", -1))
        {
            PlayerPrefsManager.SetInt(key + "_score", score);
            PlayerPrefsManager.SetInt(key + "_gold", gold);
            PlayerPrefsManager.SetInt(key + "_ruby", ruby);
        }

        if (stars > GetStars(stage, level))
        {
            PlayerPrefsManager.SetInt(key + "_stars", stars);
        }
    }

    /// <summary>
    /// Moves the progress on when the selected level is the first unfinished one; replaying an
    /// earlier level changes nothing.
    /// </summary>
    public void SaveLevelCompleted()
    {
        int stage = PlayerPrefsManager.GetSelectedStage();
        int level = PlayerPrefsManager.GetSelectedLevel();
        int completedStage = PlayerPrefsManager.GetCompletedStage();
        int completedLevel = PlayerPrefsManager.GetCompletedLevel();

        bool isNewProgress = stage - 1 > completedStage || (stage - 1 == completedStage && level > completedLevel);
        if (!isNewProgress)
        {
            return;
        }

        if (level >= GameConfig.Instance.levelOfStages[stage - 1])
        {
            PlayerPrefsManager.SetCompletedStage(stage);
            PlayerPrefsManager.SetCompletedLevel(0);
        }
        else
        {
            PlayerPrefsManager.SetCompletedStage(stage - 1);
            PlayerPrefsManager.SetCompletedLevel(level);
        }
    }

    public int GetStars(int stage, int level)
    {
        return PlayerPrefsManager.GetInt(GetLevelKey(stage, level) + "_stars", 0);
    }

    /// <summary>
    /// Every level with a saved record, grouped by stage; stages without one are left out.
    /// </summary>
    public StageDataCollection GetAllStageData()
    {
        var collection = new StageDataCollection { stageData = new List<StageData>() };
        var levelOfStages = GameConfig.Instance.levelOfStages;

        for (int stage = 1; stage <= levelOfStages.Length; stage++)
        {
            var stageData = new StageData { index = stage, levelData = new List<LevelData>() };

            for (int level = 1; level <= levelOfStages[stage - 1]; level++)
            {
                int score = PlayerPrefsManager.GetInt(GetLevelKey(stage, level) + "_score", -1);
                if (score < 0)
                {
                    continue;
                }

                stageData.levelData.Add(new LevelData { index = level, stars = GetStars(stage, level), score = score });
            }

            if (stageData.levelData.Count > 0)
            {
                collection.stageData.Add(stageData);
            }
        }

        return collection;
    }

    private string GetLevelKey(int stage, int level)
    {
        return string.Format("level_record_{0}_{1}", stage, level);
    }
}
