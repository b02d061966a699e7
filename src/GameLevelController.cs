/*
 * Builds the playable level when the scene loads. Awake picks the layout from one of three
 * sources: the inspector test settings, the active combo mode's level design, or a stage and level
 * taken from scene extras or saved progress. LoadLevelMap then looks up the matching design and
 * instantiates its background, optional obstacle and enemy wave. The spawned wave's WaveRoot is
 * kept for other code to query through the static Instance.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One level's prefabs. The index is matched against the requested level number, not the position
/// in the array.
/// </summary>
[System.Serializable]
public class LevelDesign {
    public int index;
    public GameObject enemyWave;
    public GameObject background;
    public GameObject obstacle;
}

/// <summary>
/// Groups a stage's levels under the stage number given by its index. The default background is
/// used by any level that has none of its own.
/// </summary>
[System.Serializable]
public class StageDesign {
    public int index;
    public GameObject defaultBackground;
    public LevelDesign[] levelDesigns;
}
public class GameLevelController : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened controller.
    /// </summary>
    public static GameLevelController Instance;
    public StageDesign[] stageDesigns;
    public WaveRoot ActiveEnemyWave {
        get
        {
            return activeEnemyWave;
        }
    }
    private WaveRoot activeEnemyWave;
    public bool isTesting;
    public Vector2 testLevel;
    private void Awake() {
        Instance = this;
        // Test mode overwrites the saved stage and level selection before loading, so the forced
        // level also appears as the player's selection.
        if(isTesting) {
            PlayerPrefsManager.SetSelectedStage((int)testLevel.x);
            PlayerPrefsManager.SetSelectedLevel((int)testLevel.y);
            LoadLevelMap((int)testLevel.x,(int)testLevel.y);
        } else if(InstanceManager<ComboModeController>.Instance != null) {
            // A combo level plays the design of the combo level it is at.
            LevelDesign design = InstanceManager<ComboModeController>.Instance.ComboModeData.levelDesign;
            Instantiate(design.background);
            activeEnemyWave = Instantiate(design.enemyWave).GetComponent<WaveRoot>();
        } else {
            int stage = -1,level = -1;
            Intent extras = SceneLoader.GetExtras();
            if(extras!=null) {
                string currentSceneName = SceneManager.GetActiveScene().name;
                // Extras are used only if they were addressed to this scene. Values left over for
                // another scene are ignored.
                if(currentSceneName.Equals(extras.SceneName)) {
                    // A non-numeric value throws inside this try. The exception is swallowed,
                    // leaving that value at -1.
                    try {
                        if(extras.HasExtra("stage")) {
                            stage = int.Parse(extras.GetString("stage"));
                        }
                        if(extras.HasExtra("level")) {
                            level = int.Parse(extras.GetString("level"));
                        }
                    } catch(System.Exception) {}
                }
            }
            // If either value is missing or below 1, both are replaced. For example, extras with
            // stage "2" and no level fall back to the saved selected stage and the saved completed
            // level.
            if(stage < 1 || level < 1) {
                stage = PlayerPrefsManager.GetSelectedStage();
                level = PlayerPrefsManager.GetCompletedLevel();
            }
            LoadLevelMap(stage,level);
        }
    }

    public void LoadLevelMap(int stage,int level) {
        // Every missing piece of data raises an exception rather than loading a partial level. The
        // only exception is the obstacle, which is optional.
        if(stageDesigns == null || stageDesigns.Length <= 0) throw new System.Exception("Stage design empty");
        StageDesign stageDesign = null;
        for (int i = 0; i < stageDesigns.Length; i++)
        {
            // Takes the first design whose index matches; any later design with the same index is
            // never reached.
            if(stageDesigns[i].index == stage) {
                stageDesign = stageDesigns[i];
                break;
            }
        }
        if(stageDesign == null || stageDesign.levelDesigns == null || stageDesign.levelDesigns.Length <= 0) 
            throw new System.Exception("Stage " + stage + " empty");

        LevelDesign levelDesign = null;
        for (int i = 0; i < stageDesign.levelDesigns.Length; i++)
        {
            if(stageDesign.levelDesigns[i].index == level) {
                levelDesign = stageDesign.levelDesigns[i];
                break;
            }
        }
        if(levelDesign == null) throw new System.Exception("Stage " + stage + " Level " + level + " empty");

        // The stage default is written into the level design itself, so later loads of this level
        // see it as already set.
        if(levelDesign.background == null) levelDesign.background = stageDesign.defaultBackground;

        if(levelDesign.background == null) throw new System.Exception("Stage " + stage + " Level " + level + " has no background");

        // The background and obstacle are spawned before the enemy wave is checked, so a level
        // without a wave still spawns them before the exception is thrown.
        Instantiate(levelDesign.background);

        if(levelDesign.obstacle != null) 
            Instantiate(levelDesign.obstacle);

        if(levelDesign.enemyWave == null) throw new System.Exception("Stage " + stage + " Level " + level + " has no enemy waves");

        // The WaveRoot component must be on the root of the wave prefab, because GetComponent
        // searches only that object.
        activeEnemyWave = Instantiate(levelDesign.enemyWave).GetComponent<WaveRoot>();
    }

    public WaveRoot GetCurrentLevelWave() {
        return activeEnemyWave;
    }
}
