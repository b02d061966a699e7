/*
 * Runs when the main menu scene starts. It logs a show-main-menu analytics event and then reads
 * the extras passed through SceneLoader. It acts only if those extras name this scene: it may
 * advance the saved stage and level, then opens the stage or equipment screen named by open_menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuIntentHandler : MonoBehaviour {
	void Start()
	{
		try
		{
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_SHOW_MAINMENU);
		}
		catch (System.Exception)
		{
		}
		Intent extras = SceneLoader.GetExtras();
        if (extras != null) {
			string currentScene = SceneManager.GetActiveScene().name;
			if(currentScene.Equals(extras.SceneName)){
                string openMenu = extras.GetString("open_menu");
                string nextLevel = extras.GetString("next_level");
                if ("true".Equals(nextLevel))
				{
					// A completed stage with no completed level makes Start return here, so
					// neither the advance nor the requested menu happens.
					if (PlayerPrefsManager.GetCompletedStage() > 0 && PlayerPrefsManager.GetCompletedLevel() == 0)
					{
						return;
					}
					SetNextLevel();
				}
				switch(openMenu) {
					case "Stage":
						StageMenu.Show(PlayerPrefsManager.GetSelectedStage());
						break;
					case "Equip":
						EquipMenu.ShowEquip(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel());
						break;
				}
            }
        }
	}

	void SetNextLevel() {
        int selectedStage = PlayerPrefsManager.GetSelectedStage();
        int selectedLevel = PlayerPrefsManager.GetSelectedLevel();
        // Stages count from 1 while levelOfStages is indexed from 0. Example: stage 2 with 10
        // levels, at level 10, moves to stage 3 level 1; at level 4 it moves to level 5.
        if(selectedLevel >= GameConfig.Instance.levelOfStages[selectedStage - 1]) {
            PlayerPrefsManager.SetSelectedStage(selectedStage+1);
            PlayerPrefsManager.SetSelectedLevel(1);
        } else {
            PlayerPrefsManager.SetSelectedLevel(selectedLevel+1);
        }
    }
}
