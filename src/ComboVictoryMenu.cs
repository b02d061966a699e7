/*
 * Shows the end-of-combo victory screen. Show opens the menu, stores the gold and ruby amounts on
 * the shared instance, then calls Init. Init wires the menu button, animates both counters up to
 * those amounts and sends a win analytics event with them. Pressing the button leads back to the
 * main menu, going through the finish-level ad flow unless a purchase flag is set.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComboVictoryMenu : Menu<ComboVictoryMenu>
{
    public Button btnMenu;
    public TextMeshProUGUI txtGold;
    public TextMeshProUGUI txtRuby;

    private int gold;
    private int ruby;

    private List<Parameter> parameters = new List<Parameter>();

    /// <summary>
    /// ruby defaults to 0, so callers that only pass gold get a ruby counter that animates to 0 and
    /// a ruby analytics value of 0.
    /// </summary>
    public static void Show(int gold, int ruby = 0)
    {
        Menu<ComboVictoryMenu>.Open();
        Menu<ComboVictoryMenu>.Instance.gold = gold;
        Menu<ComboVictoryMenu>.Instance.ruby = ruby;

        // Init runs after both fields are set, because the counters and the analytics parameters
        // read gold and ruby.
        Menu<ComboVictoryMenu>.Instance.Init();
    }

    public static void Hide()
    {
        Menu<ComboVictoryMenu>.Close();
    }

    private void Init()
    {
        btnMenu.onClick.AddListener(GoToMenu);

        // Each counter animates to its value over 0.5 seconds, using the "N0" format with thousand
        // separators.
        Instance.txtGold.GetComponent<NumberCounterEffect>().AddValue(gold, 0.5f, "N0", true);
        Instance.txtRuby.GetComponent<NumberCounterEffect>().AddValue(ruby, 0.5f, "N0", true);

        Instance.parameters.Add(new Parameter("gold", gold));
        Instance.parameters.Add(new Parameter("ruby", ruby));
        Instance.parameters.Add(new Parameter("victory", "true"));

        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_END_COMBO_WIN, Instance.parameters.ToArray());
    }

    private void GoToMenu()
    {
        Intent mainMenu = new Intent("MainMenu");

        // A missing key reads as 0, so players without the flag take the ad path.
        int isFirstPU = PlayerPrefsManager.GetInt("first_time_purchase", 0);
        // Example: a stored value of 1 loads "MainMenu" at once, while 0 hands the intent to
        // ShowFinishLevelAds.
        if (isFirstPU >= 1)
        {
            SceneLoader.Load(mainMenu, true);
        }
        else
        {
            Finder.Instance.gamePlayerManager.ShowFinishLevelAds(mainMenu);
        }
    }

    public void Reset() { }

    void Update()
    {

    }

    /// <summary>
    /// Empty override, so the back button does nothing while this screen is open.
    /// </summary>
    public override void OnBackPressed() { }
}
