/*
 * Drives the bank and first-time-offer screens by tapping named buttons, then checks the dialog
 * title, the logged analytics events, the saved first_time_purchase flag and both currencies.
 * Every test begins with Game.Fresh and then OpenMainMenu. OpenMainMenu and Logged are public, and
 * CinemaJobTests calls Logged as well. The unpaid purchases fail, so the one test that expects a
 * credit sets StandardPurchasingModule.TestPaid around a single tap only.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class BankJobTests
{
    // The game started as the phone starts it, on a save past the tutorial whose daily bonus is taken today.
    public static void OpenMainMenu()
    {
        // Completed level 2 puts the save past the tutorial. The same MMddyyyy date marks today's
        // bonus as taken, so the daily bonus menu does not open by itself over the main menu.
        PlayerPrefsManager.SetCompletedLevel(2);
        PlayerPrefsManager.SetString("daily_bonus_day", DateTime.Now.ToString("MMddyyyy"));
        SceneManager.LoadScene("Splash");
        Phone.Run(15);
    }

    // What the game logs while the action runs (analytics go to the log).
    public static string Logged(Action action)
    {
        // The console is swapped for a StringWriter and restored in finally, so an assertion
        // failing inside the action still leaves the console intact for the next test. The result
        // is only what was written during the action.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Game.Fresh leaves both currencies at 0, so any amount credited by a failed or cancelled
    /// purchase shows up here.
    /// </summary>
    static void AssertNoMoney()
    {
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
    }

    [Fact]
    public void ABankPackBoughtFromTheGoldButtonFailsUnpaidWithTheNoticeAndTheBankEventAndAddsNothing()
    {
        Game.Fresh();
        OpenMainMenu();

        // Opening the bank shows the first-time offer on top. That offer is closed first, and the
        // 1.5 seconds let it finish closing before the pack button is tapped.
        Assert.True(Phone.Click("ButtonGold"));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonClosePurchase"));
        Phone.Run(1.5f);
        string log = Logged(() =>
        {
            Assert.True(Phone.Click("ButtonGoldPack1"));
            Phone.Run(0.1f);
        });

        // Both the click event and the fail event must be logged within the same 0.1 seconds after
        // the tap, each carrying the pack's name.
        Assert.Contains("event bank_iap_click_gold_pack_1", log);
        Assert.Contains("event bank_iap_fail_gold_pack_1", log);
        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        Assert.NotNull(BankMenu.Instance);
        AssertNoMoney();
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheBankOpensTheFirstTimeOfferWithTheRemoteSettingsBonus()
    {
        Game.Fresh();
        OpenMainMenu();

        Assert.True(Phone.Click("ButtonRuby"));
        Phone.Run(1);

        Assert.NotNull(BankMenu.Instance);
        Assert.Equal("30k", PurchaseDialog.Instance.txtGolds.text);
        Assert.Equal("300", PurchaseDialog.Instance.txtRuby.text);
    }

    [Fact]
    public void AFailedFirstTimePurchaseShowsTheNoticeAndClosesTheOfferAndTheDailyBonusOfferFailsAsWell()
    {
        Game.Fresh();
        OpenMainMenu();
        Assert.True(Phone.Click("ButtonPurchase"));
        Phone.Run(0.5f);

        string log = Logged(() =>
        {
            Assert.True(Phone.Click("ButtonBuy"));
            Phone.Run(1.5f);
        });

        Assert.Contains("event ftp_iap_fail_first_time_pack", log);
        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        // Comparing with == instead of Assert.Null matters here: a destroyed Unity object equals
        // null only through UnityEngine.Object's overloaded ==, while its C# reference stays
        // non-null.
        Assert.True(PurchaseDialog.Instance == null);
        AssertNoMoney();
        // The flag stays 0 after a failure, so the offer can still be bought. The daily bonus
        // menu's button relies on that below.
        Assert.Equal(0, PlayerPrefsManager.GetInt("first_time_purchase"));

        // The notice is dismissed before the daily bonus menu opens. Its ButtonFTP sells the same
        // pack and tags the fail event with source=daily_bonus.
        Assert.True(Phone.Click("ButtonOK"));
        Assert.True(Phone.Click("ButtonDailyBonus"));
        Phone.Run(1);
        log = Logged(() =>
        {
            Assert.True(Phone.Click("ButtonFTP"));
            Phone.Run(1.5f);
        });

        Assert.Contains("event bank_iap_fail_first_time_pack {source=daily_bonus", log);
        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        Assert.NotNull(DailyBonusMenu.Instance);
        AssertNoMoney();
        Assert.Equal(0, PlayerPrefsManager.GetInt("first_time_purchase"));
    }

    // The stand-in store never cancels: the cancellation comes through the failure callback the store calls.
    [Fact]
    public void ACancelledFirstTimePurchaseShowsTheHintAndLeavesTheOfferOpen()
    {
        Game.Fresh();
        OpenMainMenu();
        Assert.True(Phone.Click("ButtonPurchase"));
        Phone.Run(0.5f);

        IAPButton buy = PurchaseDialog.Instance.btnBuy;
        buy.onPurchaseFailed.Invoke(IAPButton.IAPButtonStoreManager.Instance.GetProduct(buy.productId), PurchaseFailureReason.UserCancelled);
        Phone.Run(1.5f);

        // A cancellation gets the EXPENSIVE? hint instead of the NOTICE a failure gets, and the
        // offer stays open.
        Assert.Equal("EXPENSIVE?", DialogMenu.Instance.txtTitle.text);
        Assert.NotNull(PurchaseDialog.Instance);
        AssertNoMoney();
    }

    [Fact]
    public void AfterAFirstPurchaseNoOfferShowsAndAPaidBankPackAddsItsRubiesOnceThoughTheBankOpenedTwice()
    {
        Game.Fresh();
        // The flag is set before the menu loads, so the main menu's offer panel is hidden from the
        // start and the bank opens with no offer.
        PlayerPrefsManager.SetInt("first_time_purchase", 1);
        OpenMainMenu();
        Assert.False(MainMenu.Instance.transform.Find("FirstTimePurchasePanel").gameObject.activeSelf);
        Assert.True(Phone.Click("ButtonRuby"));
        Phone.Run(1);
        Assert.True(PurchaseDialog.Instance == null);
        // The bank is closed and opened a second time, so the later check of 50 rubies shows the
        // pack is credited once, not once per opening.
        Assert.True(Phone.Click("ButtonLeft"));
        Phone.Run(1.5f);
        Assert.True(BankMenu.Instance == null);
        Assert.True(Phone.Click("ButtonRuby"));
        Phone.Run(1);

        // TestPaid is static, so it is reset in finally. Otherwise every later test would see paid
        // purchases.
        StandardPurchasingModule.TestPaid = true;
        try
        {
            Assert.True(Phone.Click("ButtonRubyPack1"));
            Phone.Run(0.1f);
        }
        finally
        {
            StandardPurchasingModule.TestPaid = false;
        }

        Assert.Equal(50, MoneySystem.Instance.GetCurrentRubys());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        // The top bar's ruby button text must follow the new total as well as MoneySystem.
        Assert.Equal("50", BankMenu.Instance.topBarMenu.buttonRuby.GetComponentInChildren<TMP_Text>().text);
        Assert.Equal("SUCCESS", DialogMenu.Instance.txtTitle.text);
    }
}
