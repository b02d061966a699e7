/*
 * Tests the menu stack: opening a menu may hide those underneath, closing it shows them again, a
 * menu may be kept or destroyed when closed, the back key goes to the top dialog before the top
 * menu, and listeners hear which menu or dialog opened. OpenMainMenuScene loads the main menu
 * scene, steps one frame, then makes sure the stage, credits, rate, notification and exit prefabs
 * exist, adding bare ones where the scene has none. Tests then call the menus' static Show and
 * Hide and check which objects are active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuStackTests
{
    /// <summary>
    /// One frame at 60 frames per second.
    /// </summary>
    const float Frame = 1f / 60f;

    // The main menu scene as the example builds it, with the main menu open. The menus and dialogs the
    // tests open come from the scene's prefabs; those it does not hold are added as bare inactive prefabs.
    static void OpenMainMenuScene(bool stageHidesUnderneath = true, bool stageDestroyedWhenClosed = true)
    {
        SceneManager.LoadScene("MainMenu");
        // One frame so the scene's menu manager and main menu have started before
        // MenuManager.Instance is read.
        EngineLoop.Step(Frame);
        MenuManager menus = MenuManager.Instance;
        Transform prefabs = MainMenuScene.Prefabs();

        StageMenu stage = Prefab<StageMenu, Menu>(menus.menuPrefabs, prefabs, menu =>
        {
            menu.topBarMenu = MainMenuScene.TopBar(menu.transform);
            menu.levelButtons = new LevelButton[0];
        });
        // Set on the prefab the list holds, so each stage menu opened from it takes these flags.
        stage.DisableMenusUnderneath = stageHidesUnderneath;
        stage.DestroyWhenClosed = stageDestroyedWhenClosed;
        Prefab<CreditsMenu, Menu>(menus.menuPrefabs, prefabs, menu =>
        {
            menu.gameObject.AddComponent<CanvasGroup>();
            menu.buttonSkip = Make.Ui<CanvasGroup>("ButtonSkip", menu.transform);
        });
        Prefab<RateMenu, Dialog>(menus.dialogPrefabs, prefabs);
        Prefab<NotificationMenu, Dialog>(menus.dialogPrefabs, prefabs);
        Prefab<ExitMenu, Dialog>(menus.dialogPrefabs, prefabs);
    }

    static T Prefab<T, TBase>(List<TBase> list, Transform prefabs, Action<T> build = null) where T : TBase where TBase : Component
    {
        // The first entry of type T, so a prefab the scene already has is used as it stands.
        T prefab = (T)list.Find(p => p is T);
        if (prefab == null)
        {
            prefab = Make.Ui<T>(typeof(T).Name, prefabs);
            // build only runs on a prefab made here, never on one the scene supplied.
            if (build != null)
                build(prefab);
            list.Add(prefab);
        }
        return prefab;
    }

    static void PressBack()
    {
        // The key is pressed and then a frame is stepped, so the menus can answer it during that
        // frame.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step(Frame);
    }

    static bool Shown(Component menu)
    {
        // activeSelf reads the menu's own flag, not whether a parent is hidden.
        return menu != null && menu.gameObject.activeSelf;
    }

    [Fact]
    public void OpeningAMenuHidesTheOneUnderneathAndClosingItShowsItAgain()
    {
        Game.Fresh();
        OpenMainMenuScene();
        MainMenu main = MainMenu.Instance;

        StageMenu.Show(1);
        Assert.True(Shown(StageMenu.Instance));
        Assert.False(Shown(main));

        StageMenu.Hide();
        // Unity destroys objects at the end of a frame, so a frame is stepped before checking that
        // no stage menu is left.
        EngineLoop.Step(Frame);
        Assert.True(Shown(main));
        Assert.Null(StageMenu.Instance);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<StageMenu>());
    }

    [Fact]
    public void AMenuKeptWhenClosedIsHiddenAndOpenedAgainInsteadOfACopy()
    {
        Game.Fresh();
        OpenMainMenuScene(stageDestroyedWhenClosed: false);

        StageMenu.Show(1);
        StageMenu first = StageMenu.Instance;
        StageMenu.Hide();
        EngineLoop.Step(Frame);
        Assert.False(Shown(first));

        // A different stage number, yet the kept object is the one shown again.
        StageMenu.Show(2);
        Assert.Same(first, StageMenu.Instance);
        Assert.True(Shown(first));
        Assert.False(Shown(MainMenu.Instance));
    }

    [Fact]
    public void AMenuThatHidesOthersAlsoHidesTheOverlayAndTheMenuUnderIt()
    {
        Game.Fresh();
        OpenMainMenuScene(stageHidesUnderneath: false);
        MainMenu main = MainMenu.Instance;

        StageMenu.Show(1);
        // This stage menu does not hide others, so the main menu stays shown beneath it.
        Assert.True(Shown(main));

        CreditsMenu.Show();
        // Credits hides every menu below it, including the main menu under the stage menu.
        Assert.False(Shown(StageMenu.Instance));
        Assert.False(Shown(main));

        CreditsMenu.Hide();
        Assert.True(Shown(StageMenu.Instance));
        Assert.True(Shown(main));
    }

    [Fact]
    public void ClosingAMenuShowsAgainOnlyDownToTheFirstMenuThatHidesTheRest()
    {
        Game.Fresh();
        // Main menu, then the stage menu that hides it, then credits. Closing credits shows the
        // stage menu again but stops there, so the main menu stays hidden.
        OpenMainMenuScene();
        MainMenu main = MainMenu.Instance;
        StageMenu.Show(1);
        CreditsMenu.Show();

        CreditsMenu.Hide();

        Assert.True(Shown(StageMenu.Instance));
        Assert.False(Shown(main));
    }

    [Fact]
    public void TheBackKeyClosesTheTopDialogThenTheTopMenu()
    {
        Game.Fresh();
        OpenMainMenuScene();
        StageMenu.Show(1);
        RateMenu.Show(null);

        PressBack();
        Assert.Null(RateMenu.Instance);
        Assert.True(Shown(StageMenu.Instance));

        PressBack();
        Assert.Null(StageMenu.Instance);
        Assert.True(Shown(MainMenu.Instance));

        // The main menu answers the back key with the exit dialog.
        PressBack();
        Assert.True(Shown(ExitMenu.Instance));
        Assert.True(Shown(MainMenu.Instance));
    }

    [Fact]
    public void ADialogThatIgnoresTheBackKeyStillKeepsItFromTheMenus()
    {
        Game.Fresh();
        OpenMainMenuScene();
        NotificationMenu.Show("Saved");

        PressBack();

        // The notification dialog stays open, and the main menu does not answer the key with the
        // exit dialog.
        Assert.True(Shown(NotificationMenu.Instance));
        Assert.False(Shown(ExitMenu.Instance));
    }

    [Fact]
    public void OpeningAMenuOrADialogTellsTheListenersWhichOne()
    {
        Game.Fresh();
        OpenMainMenuScene();
        var opened = new List<object>();
        Action<Event_MenuOpened> onMenu = e => opened.Add(e.menu);
        Action<Event_DialogOpened> onDialog = e => opened.Add(e.dialog);
        EventManager.Instance.AddListener(onMenu);
        EventManager.Instance.AddListener(onDialog);

        StageMenu.Show(1);
        RateMenu.Show(null);
        EventManager.Instance.RemoveListener(onMenu);
        EventManager.Instance.RemoveListener(onDialog);

        // Opening order: the stage menu first, then the rate dialog.
        Assert.Equal(new object[] { StageMenu.Instance, RateMenu.Instance }, opened);
    }
}
