// The level's pause: the pause button on the game-play menu (its listener is the menu's own, added at its start)
// and the pause menu it opens, with resume and home.
using UnityEngine;
using UnityEngine.UI;

public static class PausePrefabs
{
    public static void Build(MenuManager menus, GamePlayMenu menu, Transform prefabs)
    {
        menu.buttonPause = Make.Button("ButtonPause", menu.transform);
        PauseMenu pause = Make.Ui<PauseMenu>("PauseMenu", prefabs);
        pause.btnResume = Make.Button("ButtonResume", pause.transform);
        pause.btnHome = Make.Button("ButtonHome", pause.transform);
        pause.targetMenuSceneName = "MainMenu";
        menus.menuPrefabs.Add(pause);
    }
}
