/*
 * Buys weapon, grenade and power-up levels through the shop in the equip menu. Results are read
 * back from the gold balance, each item's PlayerPrefs keys and the shop's detail panels. Each
 * purchase picks the list item, presses the detail's upgrade button and confirms the dialog. A
 * purchase dearer than the balance shows a notice that leads to the bank. Weapon1's first level
 * costs 500 and its second 1000, its base times the level it leads to.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopJobTests
{
    // The main menu of a save with this much gold, and the shop opened from its button.
    static void OpenShop(int golds)
    {
        // Gold is added to the save before the main menu loads.
        MoneySystem.Instance.AddGolds(golds);
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonShop"));
        Phone.Run(1);
    }

    // Picks a piece in a list, presses its detail's button and confirms the dialog.
    static void Buy(string item, string detailButton)
    {
        Assert.True(Phone.Click(item));
        Assert.True(Phone.Click(detailButton));
        Assert.True(Phone.Click("ButtonConfirm"));
        // A second lets the dialog close and the detail refresh before the next pick.
        Phone.Run(1);
    }

    static string Shown(Component detail, string name)
    {
        // Looks up the named child under the detail and reads its text.
        return detail.transform.Find(name).GetComponent<TMP_Text>().text;
    }

    [Fact]
    public void TheShopUnlocksAndUpgradesWeaponsGrenadesAndPowerUpsForTheirCostAndSavesTheLevels()
    {
        Game.Fresh();
        OpenShop(5000);

        // Weapon2's purchase sets AK47_UNLOCK, Weapon1's raises M4A1_LEVEL, Grenade1's raises
        // NOR_GRE_LEVEL and PowerUp2's sets BARRIER_STONE_BARRIER_UNLOCK.
        Buy("Weapon2", "ButtonWeaponUpgrade");
        Buy("Weapon1", "ButtonWeaponUpgrade");
        Buy("Grenade1", "ButtonGrenadeUpgrade");
        Buy("PowerUp2", "ButtonPowerUpUpgrade");

        // The four purchases cost 3300 in all and leave 1700.
        Assert.Equal(5000 - 1500 - 500 - 300 - 1000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(1, PlayerPrefsManager.GetInt("AK47_UNLOCK"));
        Assert.Equal(1, PlayerPrefsManager.GetInt("M4A1_LEVEL"));
        Assert.Equal(1, PlayerPrefsManager.GetInt("NOR_GRE_LEVEL"));
        Assert.Equal(1, PlayerPrefsManager.GetInt("BARRIER_STONE_BARRIER_UNLOCK"));
        // The top bar shows the balance with a thousands separator.
        Assert.Equal("1,700", EquipMenu.Instance.GetComponentInChildren<TopBarMenu>().buttonGold.GetComponentInChildren<TMP_Text>().text);
        // The power-up detail now titles the bought barrier.
        Assert.Contains("Title \"STONE BARRIER\"", Phone.Screen());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnUpgradeDearerThanTheBalanceOffersTheBankAndLeavesGoldAndLevelAsTheyWere()
    {
        Game.Fresh();
        // With AK47 already unlocked this purchase is a level upgrade, dearer than the 1700 held.
        PlayerPrefsManager.SetInt("AK47_UNLOCK", 1);
        OpenShop(1700);

        Buy("Weapon2", "ButtonWeaponUpgrade");

        Assert.Equal(1700, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(0, PlayerPrefsManager.GetInt("AK47_LEVEL"));
        Assert.Equal("NOTICE", DialogMenu.Instance.txtTitle.text);
        // OK on the notice opens the bank and closes the dialog.
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(0.1f);
        Assert.NotNull(BankMenu.Instance);
        Assert.True(DialogMenu.Instance == null);
    }

    [Fact]
    public void EachLevelCostsTheBaseCostTimesTheLevelItLeadsTo()
    {
        Game.Fresh();
        OpenShop(5000);

        Buy("Weapon1", "ButtonWeaponUpgrade");
        // First level: 500 × 1 = 500 leaves 4500; the second costs 500 × 2 = 1000 and leaves 3500.
        Assert.Equal(4500, MoneySystem.Instance.GetCurrentGolds());
        Buy("Weapon1", "ButtonWeaponUpgrade");

        Assert.Equal(3500, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(2, PlayerPrefsManager.GetInt("M4A1_LEVEL"));
    }

    [Fact]
    public void AWeaponAtItsMaxLevelCannotBeUpgradedAndCostsNothing()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("M4A1_LEVEL", 6);
        OpenShop(5000);

        // At saved level 6 the upgrade button cannot be clicked.
        Assert.False(Phone.Click("ButtonWeaponUpgrade"));
        int status = -1;
        // Calling the store directly on the list's first weapon shows the store itself refuses
        // with STATUS_FAILED, taking no gold and leaving the level.
        Object.FindObjectOfType<EquipmentsStore>().UpgradeWeapon(EquipMenu.Instance.weaponListPanel.WeaponList[0], (r, w) => status = r.status);

        Assert.Equal(MoneySystem.STATUS_FAILED, status);
        Assert.Equal(5000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(6, PlayerPrefsManager.GetInt("M4A1_LEVEL"));
    }

    [Fact]
    public void TheShotgunInTheShopCarriesItsRangeAndPelletsPerShot()
    {
        Game.Fresh();
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        ShotGunUpgrader upgrader = Object.FindObjectOfType<ShotGunUpgrader>();
        // Set after the scene loads but before the shop opens, so the shop's shotgun entry is
        // built from these values.
        upgrader.baseDistanceAttack = 6f;
        upgrader.baseOneShotBulletsNo = 3;
        Assert.True(Phone.Click("ButtonShop"));
        Phone.Run(1);

        // The shotgun entry must be a ShotgunInfor carrying the range and pellets set above.
        ShotgunInfor shotgun = Assert.IsType<ShotgunInfor>(EquipMenu.Instance.weaponListPanel.WeaponList.Single(w => w.type == WEAPON_TYPE.SHOTGUN));
        Assert.Equal(6f, shotgun.distanceAttack);
        Assert.Equal(3, shotgun.oneShotBulletsNo);
    }

    [Fact]
    public void TheShopShowsTheSavedLevelsAndUnlocksWhenItOpensAgain()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("M4A1_LEVEL", 2);
        PlayerPrefsManager.SetInt("AK47_UNLOCK", 1);
        OpenShop(0);

        WeaponShopDetail detail = EquipMenu.Instance.weaponDetailPanel;
        // The detail shown on opening reads its Power1 text from the saved level.
        Assert.Equal("102", Shown(detail, "Power1"));
        Phone.Click("Weapon2");
        // With AK47_UNLOCK saved, Weapon2's detail button reads Upgrade.
        Assert.Equal("Upgrade", Shown(detail.GetUgradeBtn(), "Text"));
    }

    [Fact]
    public void CancellingTheDialogBuysNothing()
    {
        Game.Fresh();
        OpenShop(5000);

        Phone.Click("Weapon2");
        Phone.Click("ButtonWeaponUpgrade");
        // Cancel closes the dialog with nothing spent or unlocked.
        Assert.True(Phone.Click("ButtonCancel"));
        Phone.Run(1);

        Assert.Equal(5000, MoneySystem.Instance.GetCurrentGolds());
        Assert.Equal(0, PlayerPrefsManager.GetInt("AK47_UNLOCK"));
        Assert.True(UpgradeDialog.Instance == null);
    }
}
