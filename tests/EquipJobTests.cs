/*
 * Drives the real menu scene: unlocks and saved choices are written through PlayerPrefsManager
 * first, the equip menu is opened from the map, buttons are pressed by object name through Phone,
 * and the start button loads GamePlay. The tests then read what PlayerEquipmentContainer, the
 * player and the game-play screen hold, and some also expect the engine loop to have met no
 * exceptions.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The equip menu before a level: unlocked weapons go into the slots (the first stays), unlocked grenades fill
// theirs, the choice is saved, and the level arms the player with exactly that.
public class EquipJobTests
{
    // The equip menu of stage 1 level 1, opened from the map.
    static void OpenEquip()
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        Game.OpenLevel1();
    }

    static void Play()
    {
        // Click reports whether the press went through; the eight seconds after it let the
        // GamePlay scene load.
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(8);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    static string[] Guns()
    {
        return PlayerEquipmentContainer.Instance.activeGuns.Select(g => g.GetComponent<BaseWeapon>().title).ToArray();
    }

    static string[] Grenades()
    {
        return PlayerEquipmentContainer.Instance.activeItems.Select(g => g.GetComponent<BaseGrenade>().title).ToArray();
    }

    // The gun buttons and grenade slots the game-play screen shows.
    static int[] Shown()
    {
        // Returns the number of gun buttons shown, then the number of grenade slots shown.
        return new[] { Object.FindObjectOfType<InGameWeaponList>().weaponButtons.Count(b => b.gameObject.activeSelf), Object.FindObjectOfType<InGameItemList>().itemSlots.Count(s => s.gameObject.activeSelf) };
    }

    [Fact]
    public void ThePlayerHoldsExactlyTheEquippedGunsAndGrenadeAndALockedWeaponStaysOut()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("AK47_UNLOCK", 1);
        OpenEquip();

        Assert.True(Phone.Click("Weapon2"));
        Assert.True(Phone.Click("ButtonWeaponEquip"));
        Assert.True(Phone.Click("Weapon3"));
        // The equip button refuses the locked third weapon.
        Assert.False(Phone.Click("ButtonWeaponEquip"));
        // Picking slot 2 and pressing equip again takes AK47 back out, leaving only M4A1.
        Assert.True(Phone.Click("ButtonWeaponSlot2"));
        Assert.True(Phone.Click("ButtonWeaponEquip"));
        Play();

        Assert.Equal(new[] { "M4A1" }, Guns());
        Assert.Equal(new[] { "GRENADE" }, Grenades());
        Assert.Equal("M4A1", Finder.Instance.playerController.activeGun.title);
        // The gun in hand hangs under the manager's gunPosition.
        Assert.Equal(Finder.Instance.gamePlayerManager.gunPosition, Finder.Instance.playerController.activeGun.transform.parent);
        Assert.Equal(new[] { 1, 1 }, Shown());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GunsGoToPlayInTheirSlotOrderAndItsButtonsSwitchTheGunInHand()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("AK47_UNLOCK", 1);
        OpenEquip();
        Phone.Click("Weapon2");
        Phone.Click("ButtonWeaponEquip");
        Play();

        Assert.Equal(new[] { "M4A1", "AK47" }, Guns());
        // ButtonWeapon2 stands for the second gun in slot order; switching to it leaves the first
        // gun's object inactive.
        Assert.True(Phone.Click("ButtonWeapon2"));
        Assert.Equal("AK47", Finder.Instance.playerController.activeGun.title);
        Assert.False(PlayerEquipmentContainer.Instance.activeGuns[0].activeSelf);
    }

    [Fact]
    public void TheShieldGoesToPlayWithItsTypeTitleAndSavedLevel()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("SHIELD_LEVEL", 2);
        OpenEquip();
        Play();

        ShieldInfor shield = PlayerEquipmentContainer.Instance.attributeInfors.OfType<ShieldInfor>().Single();
        Assert.Equal(ATTRIBUTE_TYPE.SHIELD, shield.type);
        Assert.Equal("SHIELD", shield.title);
        Assert.Equal(2, shield.level);
    }

    [Fact]
    public void TheChoiceIsSavedAndTheMenuOpensWithIt()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("AK47_UNLOCK", 1);
        OpenEquip();
        Phone.Click("Weapon2");
        Phone.Click("ButtonWeaponEquip");

        // The save holds weapon types in slot order, and on reopening the detail button of the
        // equipped AK47 reads Unequip.
        Assert.Equal(new[] { WEAPON_TYPE.M4A1, WEAPON_TYPE.AK47 }, PlayerPrefsManager.GetEquipedWeapon());
        OpenEquip();
        Phone.Click("Weapon2");
        Assert.Equal("Unequip", EquipMenu.Instance.weaponDetailPanel.GetEquipBtn().GetComponentInChildren<TMP_Text>().text);
        Play();
        Assert.Equal(new[] { "M4A1", "AK47" }, Guns());
    }

    [Fact]
    public void ALockedWeaponInTheSaveIsNotEquipped()
    {
        Game.Fresh();
        // A saved MINIGUN that is still locked is left out, even at the head of the list.
        PlayerPrefsManager.SetEquipedWeapon(new System.Collections.Generic.List<WEAPON_TYPE> { WEAPON_TYPE.MINIGUN, WEAPON_TYPE.M4A1 });
        OpenEquip();
        Play();

        Assert.Equal(new[] { "M4A1" }, Guns());
    }

    [Fact]
    public void TheWeaponInTheFirstSlotCannotBeUnequipped()
    {
        Game.Fresh();
        OpenEquip();

        // Both presses on slot 1 go through, yet M4A1 stays.
        Assert.True(Phone.Click("ButtonWeaponSlot1"));
        Assert.True(Phone.Click("ButtonWeaponEquip"));
        Play();

        Assert.Equal(new[] { "M4A1" }, Guns());
    }

    [Fact]
    public void EveryUnlockedGrenadeFillsASlotAndGoesToPlay()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("FIRE_GRE_UNLOCK", 1);
        OpenEquip();
        Play();

        Assert.Equal(new[] { "GRENADE", "FIRE GRENADE" }, Grenades());
        // One gun button and two grenade slots.
        Assert.Equal(new[] { 1, 2 }, Shown());
        Assert.Empty(EngineLoop.Exceptions);
    }

    // A gun of each kind of firing, unlocked, equipped second and taken in hand: its own shots kill zombies.
    [Theory]
    [InlineData(WEAPON_TYPE.AK47, "AK47_UNLOCK")]
    [InlineData(WEAPON_TYPE.FLAMEGUN, "FLAME_UNLOCK")]
    [InlineData(WEAPON_TYPE.BLADEGUN, "BLADE_UNLOCK")]
    [InlineData(WEAPON_TYPE.SHOTGUN, "SHOTGUN_UNLOCK")]
    [InlineData(WEAPON_TYPE.CHAINSAW, "CHAINSAW_UNLOCK")]
    [InlineData(WEAPON_TYPE.ROCKET, "ROCKET_UNLOCK")]
    [InlineData(WEAPON_TYPE.MINIGUN, "MINI_UNLOCK")]
    public void EachGunInHandKillsZombies(WEAPON_TYPE type, string unlockKey)
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt(unlockKey, 1);
        // Saving the choice directly skips the equip menu, and StartLevel goes straight to play.
        PlayerPrefsManager.SetEquipedWeapon(new System.Collections.Generic.List<WEAPON_TYPE> { WEAPON_TYPE.M4A1, type });
        Game.StartLevel();
        Assert.True(Phone.Click("ButtonWeapon2"));
        Assert.Equal(type, Finder.Instance.playerController.activeGun.type);

        Game.TapZombies(15);

        // A score above zero is taken as proof that this gun's shots killed zombies.
        Assert.True(Finder.Instance.scoreController.CurrentScore > 0);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
