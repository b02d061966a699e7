// What the main menu holds for its settings: the sound manager that hears the volumes, the settings dialog with its
// switches, the credits it opens, and the exit dialog the back key opens.
using UnityEngine;
using UnityEngine.UI;

public static class SettingsPrefabs
{
    public static void Add(MenuManager menus, Transform prefabs)
    {
        Make.Add<SoundManager>("SoundManager");
        menus.dialogPrefabs.Add(SettingMenuPrefab(prefabs));
        menus.menuPrefabs.Add(CreditsMenuPrefab(prefabs));
        menus.dialogPrefabs.Add(ExitMenuPrefab(prefabs));
    }

    // The settings: back, restore purchases, credits, and a switch each for music and sound.
    static SettingMenu SettingMenuPrefab(Transform prefabs)
    {
        SettingMenu menu = Make.Ui<SettingMenu>("SettingMenu", prefabs);
        menu.buttonBack = Make.Button("ButtonBack", menu.transform);
        menu.buttonRestoreIAP = Make.Button("ButtonRestore", menu.transform);
        menu.buttonCredits = Make.Button("ButtonCredits", menu.transform);
        menu.musicSwitch = Switch("SwitchMusic", menu.transform);
        menu.soundSwitch = Switch("SwitchSound", menu.transform);
        return menu;
    }

    // A switch is on when its sound is off: its on state is the "off" picture.
    static Switch Switch(string name, Transform menu)
    {
        Switch toggle = Make.Button(name, menu).gameObject.AddComponent<Switch>();
        toggle.onState = Make.Ui<RectTransform>("StateOff", toggle.transform).gameObject;
        toggle.offState = Make.Ui<RectTransform>("StateOn", toggle.transform).gameObject;
        return toggle;
    }

    // The credits scroll by (an animation whose end shows the skip button); skip closes them.
    static CreditsMenu CreditsMenuPrefab(Transform prefabs)
    {
        CreditsMenu credits = Make.Ui<CreditsMenu>("CreditsMenu", prefabs);
        credits.gameObject.AddComponent<CanvasGroup>();
        Animator scroll = credits.gameObject.AddComponent<Animator>();
        scroll.defaultState = "move_credits";
        scroll.AddClipEndEvent("move_credits", "OnFinishMoveCredits");
        credits.buttonSkip = Make.Button("ButtonSkip", credits.transform, credits.CloseCredits).gameObject.AddComponent<CanvasGroup>();
        return credits;
    }

    // Quit asks first: yes quits, no (or the back key) closes the dialog.
    static ExitMenu ExitMenuPrefab(Transform prefabs)
    {
        ExitMenu exit = Make.Ui<ExitMenu>("ExitMenu", prefabs);
        exit.buttonQuit = Make.Button("ButtonYes", exit.transform);
        Make.Button("ButtonNo", exit.transform, exit.OnBackPressed);
        exit.buttonRate = Make.Button("ButtonRate", exit.transform);
        return exit;
    }
}
