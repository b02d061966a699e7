/*
 * Plays the settings, credits and exit dialogs from the main menu. Each switch must both save its
 * volume and mute the matching SoundManager source. Source takes the sound manager's AudioSource
 * children by position. Application.quitRequested is cleared before and after use so a quit from
 * one test is not seen by another. A closed dialog is checked as its static Instance comparing
 * equal to null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsJobTests
{
    // The main menu, and the settings opened from the top bar's left button.
    static void OpenSettings()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLeft"));
        // Half a second lets the settings menu open before its switches are clicked.
        Phone.Run(0.5f);
    }

    // The sound manager's music source, then its sound source.
    static AudioSource Source(int index)
    {
        return SoundManager.Instance.GetComponentsInChildren<AudioSource>()[index];
    }

    [Fact]
    public void MusicOffIsSavedAndHeardTheCreditsSkipAndTheGameQuitsOnlyOnYes()
    {
        Game.Fresh();
        // Cleared first so only a quit asked in this test can set it.
        Application.quitRequested = false;
        OpenSettings();
        AudioSource music = Source(0);

        Assert.True(Phone.Click("SwitchMusic"));
        Assert.True(Phone.Click("ButtonCredits"));
        // Skip is offered only after the credits scroll, so 1.5 s passes before it is clicked.
        Phone.Run(1.5f);
        Assert.True(Phone.Click("ButtonSkip"));
        Assert.True(Phone.Click("ButtonBack"));
        Phone.Run(1.5f);

        Assert.Equal(0f, PlayerPrefsManager.GetMusicVolume());
        Assert.True(music.mute);
        // Compared with == rather than Assert.Null, because a destroyed Unity object equals null
        // only through Unity's own == operator.
        Assert.True(CreditsMenu.Instance == null);
        Assert.True(SettingMenu.Instance == null);

        // With no dialog open, back brings up the exit dialog; No closes it without quitting.
        Phone.Back();
        Assert.True(Phone.Click("ButtonNo"));
        Phone.Run(0.1f);
        Assert.True(ExitMenu.Instance == null);
        Assert.False(Application.quitRequested);
        Phone.Back();
        Assert.True(Phone.Click("ButtonYes"));
        Assert.True(Application.quitRequested);
        // Reset so no later test sees this quit request.
        Application.quitRequested = false;
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EachSwitchMutesAndUnmutesItsSourceAndSavesTheVolume()
    {
        Game.Fresh();
        OpenSettings();
        AudioSource music = Source(0);
        AudioSource sound = Source(1);

        // SwitchSound saves volume 0 and mutes only the sound source; music is untouched.
        Phone.Click("SwitchSound");
        Assert.Equal(0f, PlayerPrefsManager.GetSoundVolume());
        Assert.True(sound.mute);
        Assert.False(music.mute);

        // A second click saves 1 again and unmutes the sound source.
        Phone.Click("SwitchSound");
        Assert.Equal(1f, PlayerPrefsManager.GetSoundVolume());
        Assert.False(sound.mute);
    }

    [Fact]
    public void AVolumeChangeReachesTheSoundManagerAndSavedVolumesAreKeptAfterARestart()
    {
        Game.Fresh();
        OpenSettings();
        AudioSource sound = Source(1);
        Phone.Click("SwitchMusic");
        // The event sets the sound source's volume; the saved value is written with SetSoundVolume
        // before the restart.
        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(0.4f);
        Assert.Equal(0.4f, sound.volume);
        PlayerPrefsManager.SetSoundVolume(0.4f);
        PlayerPrefs.Save();

        EngineLoop.Reset();
        PlayerPrefs.Reload();
        Scenes.Register();
        OpenSettings();

        // After the restart the sources take the saved volumes: music 0 and thus muted, sound 0.4
        // and audible.
        Assert.True(Source(0).mute);
        Assert.Equal(0.4f, Source(1).volume);
        Assert.False(Source(1).mute);
        Assert.True(SettingMenu.Instance.musicSwitch.isOn);
        Assert.False(SettingMenu.Instance.soundSwitch.isOn);
        // Phone.Screen renders the UI as indented text, in which the music switch must show its
        // StateOff child.
        Assert.Contains("SwitchMusic [button]\n        StateOff\n", Phone.Screen());
    }

    [Fact]
    public void TheCreditsOfferSkipOnlyAfterTheScrollIgnoreTheBackKeyAndCallBackOnSkip()
    {
        Game.Fresh();
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        bool skipped = false;
        // Show takes the callback that runs when Skip is pressed.
        CreditsMenu.Show(() => skipped = true);
        Phone.Run(0.5f);

        // Half a second in, Skip cannot be clicked yet, and the back key neither closes the
        // credits nor opens the exit dialog.
        Assert.False(Phone.Click("ButtonSkip"));
        Phone.Back();
        Assert.NotNull(CreditsMenu.Instance);
        Assert.True(ExitMenu.Instance == null);

        Phone.Run(1);
        Assert.True(Phone.Click("ButtonSkip"));
        Phone.Run(0.1f);
        Assert.True(skipped);
        Assert.True(CreditsMenu.Instance == null);
        // Skipping closes the credits and leaves the main menu showing.
        Assert.True(MainMenu.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void TheBackKeyClosesAnOpenDialogBeforeItAsksToQuitAndAnswersNoItself()
    {
        Game.Fresh();
        Application.quitRequested = false;
        OpenSettings();

        // The first back closes the settings, the second opens the exit dialog, and the third
        // answers it as No.
        Phone.Back();
        Assert.True(SettingMenu.Instance == null);
        Assert.True(ExitMenu.Instance == null);

        Phone.Back();
        Assert.NotNull(ExitMenu.Instance);
        Phone.Back();
        Assert.True(ExitMenu.Instance == null);
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void RestoringPurchasesOnAndroidTellsThePlayerToSignInWithTheBuyingAccount()
    {
        Game.Fresh();
        OpenSettings();

        // Restoring shows a notice asking the player to sign in with the Google account used to
        // buy.
        Assert.True(Phone.Click("ButtonRestore"));

        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        Assert.Contains("same Google account", DialogMenu.Instance.txtMessage.text);
    }
}
