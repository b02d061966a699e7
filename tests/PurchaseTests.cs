/*
 * Drives InAppPurchaseManager through a buy button the way a menu does. Shop builds the manager
 * with one priced reward pack and the first-time pack id. BuyButton registers an IAPButton and
 * steps one frame, and Buy clicks that button by object name and runs the phone for a tenth of a
 * second. StandardPurchasingModule.TestPaid is a static switch: left false, a purchase is answered
 * as declined. Tests that set it true put it back in a finally block, so a failing assertion
 * cannot leave later tests paying.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// Product id of the bank pack; both the button's object name and the reward lookup key on it.
    /// </summary>
    const string Pack = "gold_pack";
    /// <summary>
    /// Only assigned as the manager's first-time purchase id; Shop gives it no ProductReward, so in
    /// the last test what it pays comes from the remote settings file.
    /// </summary>
    const string FirstTimePack = "first_time_pack";

    // The manager as a scene holds it, with a bank pack of 5000 gold and 20 rubies.
    static InAppPurchaseManager Shop()
    {
        InAppPurchaseManager shop = new GameObject("InAppPurchaseManager").AddComponent<InAppPurchaseManager>();
        shop.firstTimePurchaseProductId = FirstTimePack;
        // Each ProductReward pairs a product id with the OpCoin paid when that product's purchase
        // succeeds.
        shop.productRewards.Add(new InAppPurchaseManager.ProductReward { productId = Pack, reward = new OpCoin { gold = 5000, ruby = 20 } });
        return shop;
    }

    // A menu's buy button, registered as the menus do each time they are shown.
    static IAPButton BuyButton(InAppPurchaseManager shop, string productId)
    {
        // Phone.Click finds buttons by object name, so Buy reaches this one as "Buy_" plus the
        // product id.
        GameObject go = new GameObject("Buy_" + productId);
        go.AddComponent<Button>();
        IAPButton button = go.AddComponent<IAPButton>();
        button.productId = productId;
        // The product id is set before registering, so the manager is handed a button that already
        // carries its product.
        shop.RegisterIAPButton(button);
        // One frame of 1/60 s is stepped so the new components get a frame before any click.
        EngineLoop.Step(1f / 60f);
        return button;
    }

    static void Buy(string productId)
    {
        // Click returns false when it cannot click an object of that name, and the assertion turns
        // that into a failure.
        Assert.True(Phone.Click("Buy_" + productId));
        // A tenth of a second lets the purchase answer and its callback arrive before the caller
        // asserts.
        Phone.Run(0.1f);
    }

    [Fact]
    public void PurchaseAnswersUnpaidAndTheFailureReachesTheCallerWithNoMoneyAdded()
    {
        Game.Fresh();
        InAppPurchaseManager shop = Shop();
        BuyButton(shop, Pack);
        // Nullable so that no reported failure stays distinguishable from any failure reason.
        PurchaseFailureReason? failed = null;
        bool completed = false;
        shop.OnFailedPurchasing = (product, reason) => failed = reason;
        shop.OnCompletedPurchasing = (product, reward) => completed = true;

        Buy(Pack);

        // With TestPaid left false the store declines the payment, and only the failure callback
        // runs.
        Assert.Equal(PurchaseFailureReason.PaymentDeclined, failed);
        Assert.False(completed);
        // Game.Fresh starts the balance at zero, so zero here means no reward was paid.
        Assert.Equal(0, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(0, MoneySystem.Instance.GetCurrentRubys());
    }

    [Fact]
    public void PaidPurchasePaysTheProductRewardAndHandsItToTheCaller()
    {
        Game.Fresh();
        // Makes the store answer as paid; it is reset in finally because the flag is static and
        // outlives this test.
        StandardPurchasingModule.TestPaid = true;
        try
        {
            InAppPurchaseManager shop = Shop();
            BuyButton(shop, Pack);
            OpCoin told = null;
            shop.OnCompletedPurchasing = (product, reward) => told = reward;

            Buy(Pack);

            Assert.Equal(5000, MoneySystem.Instance.GetCurrentGolds());
            Assert.Equal(20, MoneySystem.Instance.GetCurrentRubys());
            // told is the OpCoin handed to OnCompletedPurchasing; had the callback never run, told
            // would still be null and this line would throw.
            Assert.Equal(5000, told.gold);
        }
        finally
        {
            StandardPurchasingModule.TestPaid = false;
        }
    }

    [Fact]
    public void AButtonRegisteredAgainWhenItsMenuReopensPaysOnlyOnce()
    {
        Game.Fresh();
        StandardPurchasingModule.TestPaid = true;
        try
        {
            InAppPurchaseManager shop = Shop();
            IAPButton button = BuyButton(shop, Pack);
            // The same button is registered a second time, as a reopening menu does. The totals
            // below still equal one 5000/20 reward, so the duplicate must not add a second payout.
            shop.RegisterIAPButton(button);

            Buy(Pack);

            Assert.Equal(5000, MoneySystem.Instance.GetCurrentGolds());
            Assert.Equal(20, MoneySystem.Instance.GetCurrentRubys());
        }
        finally
        {
            StandardPurchasingModule.TestPaid = false;
        }
    }

    [Fact]
    public void FirstTimePackPaysTheRemoteSettingsBonusAndEndsTheOffer()
    {
        Game.Fresh();
        string remote = Path.Combine(Path.GetTempPath(), "tests_remote_settings.json");
        // The first_time_purchase value is itself a JSON string holding the bonus, so its quotes
        // are escaped twice; the bonus is 45000 gold and 450 rubies.
        File.WriteAllText(remote, "{\"first_time_purchase\":\"{\\\"gold\\\":45000,\\\"ruby\\\":450}\"}");
        // RemoteSettingsConfig finds the file through this variable; it is cleared in finally so
        // later tests read no remote file.
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", remote);
        StandardPurchasingModule.TestPaid = true;
        try
        {
            // Built before the shop and the purchase, so the remote values are there when the
            // first-time pack is bought.
            new GameObject("RemoteSettingsConfig").AddComponent<RemoteSettingsConfig>();
            FirstTimePurchasePanel offer = new GameObject("FirstTimePurchasePanel").AddComponent<FirstTimePurchasePanel>();
            offer.btnPurchase = new GameObject("ButtonPurchase").AddComponent<Button>();
            InAppPurchaseManager shop = Shop();
            BuyButton(shop, FirstTimePack);
            Phone.Run(0.1f);

            Buy(FirstTimePack);
            // Check is called directly so the panel rereads the offer; having been bought, the
            // first-time pack must hide the panel.
            offer.Check();

            // Only the remote bonus is paid, since no ProductReward exists for FirstTimePack.
            Assert.Equal(45000, MoneySystem.Instance.GetCurrentGolds());
            Assert.Equal(450, MoneySystem.Instance.GetCurrentRubys());
            Assert.False(offer.gameObject.activeSelf);
        }
        finally
        {
            StandardPurchasingModule.TestPaid = false;
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", null);
        }
    }
}
