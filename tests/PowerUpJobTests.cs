/*
 * Starts levels from the map with progress written into PlayerPrefsManager beforehand, so a level,
 * item or theme is already unlocked or already seen. It then checks lights, energy, shield, health
 * regeneration, grenades, missiles and theme effects by reading the player, the game-play menu and
 * the scene. Grenades are thrown by dragging from the Slot2X, Slot2Y slot to a zombie's screen
 * point. ZombieNear and the wait loops poll in 0.1 s steps with time limits. The last test builds
 * a ProgressPartUI by hand, with no level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Power-ups, items and themes in a level started from the map: the dark level's intro once, then its lights and the
// vision item's energy; a new enemy's intro; the shield taking the hits, the energy shield blowing up when it is gone,
// the HP regeneration, the ice grenade freezing zombies, the missile support; the fog and snow of their levels.
public class PowerUpJobTests
{
    // The second grenade slot sits above the first at the bottom right of the screen.
    const float Slot2X = 1800f, Slot2Y = 300f;

    // From the map: stage and level, start; the count-down and any intro are still to come.
    static void StartLevel(int stage, int level)
    {
        SceneManager.LoadScene("MainMenu");
        Phone.Run(1);
        // Every click is asserted, so a locked stage or level fails here. Button names come from
        // the numbers: stage 2 level 1 clicks ButtonStage2, then ButtonLevel1.
        Assert.True(Phone.Click("ButtonStage" + stage));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonLevel" + level));
        Phone.Run(1);
        Assert.True(Phone.Click("ButtonStartGame"));
        Phone.Run(5);
    }

    static bool Playing()
    {
        return Finder.Instance.gamePlayerManager.IsPlaying();
    }

    // The parts of the energy bar that are lit.
    static int Energy()
    {
        // Full, the bar shows 5 lit parts in these levels.
        return Menu<GamePlayMenu>.Instance.energyProgressPartsUI.parts.Count(p => p.activeSelf);
    }

    static bool LightOn()
    {
        // The lights are spawned as children of positionSpawnFlashLight, and any active child
        // counts as on.
        return Finder.Instance.playerController.positionSpawnFlashLight.Cast<Transform>().Any(t => t.gameObject.activeSelf);
    }

    static BaseEnemy Lowest()
    {
        // The zombie lowest in world y is taken as the one nearest the player; null when there is
        // none.
        return Object.FindObjectsOfType<BaseEnemy>().OrderBy(z => z.transform.position.y).FirstOrDefault();
    }

    [Fact]
    public void ADarkLevelShowsItsIntroThenPlaysInTheDarkTheLightDrainsTheShieldTakesTheHitsAndTheIceGrenadeFreezes()
    {
        Game.Fresh();
        // Completing level 3 opens level 4. ICE_GRE_UNLOCK unlocks the ice grenade that is later
        // thrown from slot 2.
        PlayerPrefsManager.SetCompletedLevel(3);
        PlayerPrefsManager.SetInt("ICE_GRE_UNLOCK", 1);
        StartLevel(1, 4);

        Assert.Contains("Night falls", Phone.Screen());
        Phone.Run(5);
        // The intro holds play for 5 s, until its two dialog pages are clicked through.
        Assert.False(Playing());
        Assert.True(Phone.Click("ButtonDialog"));
        Assert.True(Phone.Click("ButtonDialog"));
        Phone.Run(6);
        Assert.True(Playing());
        Assert.DoesNotContain("Night falls", Phone.Screen());
        Assert.True(Camera.main.GetComponent<Light2D.LightingSystem>().enabled);
        Assert.True(EnvironmentManager.Instance.environmentLight.gameObject.activeSelf);

        // The light is off after the intro; its button turns it on and the energy drains.
        Assert.False(LightOn());
        Assert.Equal(5, Energy());
        Assert.True(Phone.Click("ButtonEnergy"));
        Phone.Run(1);
        Assert.True(LightOn());
        Assert.InRange(Energy(), 1, 4);

        // The first zombie at the player hits the shield, not the health.
        PlayerController player = Finder.Instance.playerController;
        // Waits up to 15 s for the first hit.
        for (float t = 0f; t < 15f && player.Shield == 100f; t += 0.1f)
            Phone.Run(0.1f);
        Assert.True(player.Shield < 100f);
        Assert.Equal(100f, player.Health);

        // The ice grenade on it: it stops hitting for the grenade's 2 s, then hits again.
        Vector3 zombie = Camera.main.WorldToScreenPoint(Lowest().transform.position);
        Phone.Drag(Slot2X, Slot2Y, zombie.x, zombie.y);
        Phone.Run(0.8f);
        Assert.NotEmpty(Object.FindObjectsOfType<FreezeIce>());
        float shield = player.Shield;
        Phone.Run(1.5f);
        Assert.Equal(shield, player.Shield);
        Phone.Run(1.5f);
        // The shield is read 0.8 s after the throw, is unchanged at 2.3 s and lower at 3.8 s, so
        // the freeze ends in between.
        Assert.True(player.Shield < shield);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AThemeIsIntroducedOnceAndTheLightGoesOutWhenItsEnergyIsGoneAndRechargesWhileOff()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedLevel(3);
        // A visit count of 1 marks the dark theme as seen, so no intro shows and there is no
        // ButtonCloseIntro to click.
        PlayerPrefsManager.SetInt("ENVI_VISIT_COUNTDarkest", 1);
        StartLevel(1, 4);
        Assert.DoesNotContain("Night falls", Phone.Screen());
        Assert.False(Phone.Click("ButtonCloseIntro"));
        Phone.Run(6);
        Assert.True(Playing());

        // Lit from the start, the light has spent its energy and gone out; off, it recharges.
        Assert.False(LightOn());
        // 4.5 s with the light off refill the bar to 5.
        Phone.Run(4.5f);
        Assert.Equal(5, Energy());
        Assert.True(Phone.Click("ButtonEnergy"));
        Phone.Run(2.1f);
        Assert.False(LightOn());
        // Switched on, the light empties all 5 parts within 2.1 s and then turns itself off.
        Assert.Equal(0, Energy());
        Phone.Run(2f);
        // 2 s off bring back only 2 or 3 parts, so recharging is slower than draining.
        Assert.InRange(Energy(), 2, 3);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ANewEnemysIntroHoldsThePlayUntilItIsClosed()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedLevel(4);
        // Level 5 brings an enemy the player has not met. Its intro holds everything: after 10 s
        // play has not started and no BaseEnemy exists.
        StartLevel(1, 5);
        Assert.Contains("Name \"RUNNER\"", Phone.Screen());
        Phone.Run(10);
        Assert.False(Playing());
        Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());

        Assert.True(Phone.Click("ButtonCloseIntro"));
        Phone.Run(6);
        Assert.True(Playing());
        Assert.DoesNotContain("RUNNER", Phone.Screen());
        Assert.Empty(EngineLoop.Exceptions);
    }

    // The active object of this name at the scene's root, or null.
    static GameObject Root(string name)
    {
        // FindObjectsOfType returns active objects only, so an object that is present but inactive
        // also gives null.
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == name).Select(t => t.gameObject).FirstOrDefault();
    }

    // The zombie nearest to the player once it is within the blast of the energy shield.
    static BaseEnemy ZombieNear()
    {
        // Polls for up to 15 s for a lowest zombie below world y -1.
        for (float t = 0f; t < 15f; t += 0.1f)
        {
            BaseEnemy zombie = Lowest();
            if (zombie != null && zombie.transform.position.y < -1f)
                return zombie;
            Phone.Run(0.1f);
        }
        // Throwing XunitException fails the test with this message instead of a later null
        // reference.
        throw new Xunit.Sdk.XunitException("no zombie came near");
    }

    [Fact]
    public void AnEquippedEnergyShieldBlowsUpAroundThePlayerWhenTheShieldIsGoneAndKeepsHimUnhurtForThreeSeconds()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("ENERGY_SHEILD_ATTRIBUTE_UNLOCK", 1);
        Game.StartLevel();
        int killed = 0;
        EventManager.Instance.AddListener<OnEnemyDead>(e => killed++);
        PlayerController player = Finder.Instance.playerController;
        ZombieNear();

        // This hit empties the shield at once. With the energy shield unlocked it blows up, and at
        // least one nearby zombie dies within 0.1 s.
        player.Hurt(200f, 1f);
        Assert.Equal(0f, player.Shield);
        Phone.Run(0.1f);
        Assert.True(killed >= 1);
        player.Hurt(10f);
        Assert.Equal(100f, player.Health);
        Phone.Run(3f);
        // For 3 s a 10-point hit leaves health at 100; after that it takes 10.
        player.Hurt(10f);
        Assert.Equal(90f, player.Health);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithoutTheEnergyShieldAnEmptyShieldLetsTheHitsThrough()
    {
        Game.Fresh();
        Game.StartLevel();
        int killed = 0;
        EventManager.Instance.AddListener<OnEnemyDead>(e => killed++);
        PlayerController player = Finder.Instance.playerController;
        ZombieNear();
        // The energy shield item stays inactive when it is not unlocked.
        Assert.False(ItemEnergySheild.Instance.gameObject.activeSelf);

        player.Hurt(200f, 1f);
        Phone.Run(0.1f);
        Assert.Equal(0, killed);
        player.Hurt(10f);
        Assert.Equal(90f, player.Health);
    }

    [Fact]
    public void HealthComesBackThreeEveryThreeSecondsFiveSecondsAfterTheLastHitAndNeverPastTheMaximum()
    {
        Game.Fresh();
        Game.StartLevel();
        PlayerController player = Finder.Instance.playerController;
        // The huge shield keeps the only health changes to the test's own Hurt calls and the
        // regeneration.
        player.SetPlayerShield(10000f);

        player.Hurt(30f);
        Phone.Run(4.8f);
        Assert.Equal(70f, player.Health);
        Phone.Run(0.4f);
        Assert.Equal(73f, player.Health);
        player.Hurt(10f);
        Phone.Run(4.8f);
        Assert.Equal(63f, player.Health);
        Phone.Run(3.2f);
        // Hurt 30 at t = 0 leaves 70 until 4.8 s and 73 at 5.2 s. A hit restarts the wait: 73 - 10
        // = 63 holds until 4.8 s, then ticks at 5 s and 8 s give 66 and 69.
        Assert.Equal(69f, player.Health);

        player.Health = 99f;
        Phone.Run(3f);
        // From 99 a single tick of 3 stops at the maximum of 100, not 102.
        Assert.Equal(100f, player.Health);
    }

    [Fact]
    public void TheMissileSupportAsksTheFirstTimeThenCostsRubiesAndThePlayerCannotBeHurtWhileTheMissilesFall()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedLevel(3);
        PlayerPrefsManager.SetInt("ENVI_VISIT_COUNTDarkest", 1);
        MoneySystem.Instance.AddRubys(20);
        StartLevel(1, 4);
        Phone.Run(6);
        List<float> damages = new List<float>();
        EventManager.Instance.AddListener<OnPlayerDoDamageToEnemy>(e => damages.Add(e.amount));
        PlayerController player = Finder.Instance.playerController;

        // The first use asks with a CALL SUPPORT! dialog and, once OK is clicked, charges nothing:
        // rubies stay at 20. The player is unhurt 0.5 s in and takes hits again 3.5 s in.
        Assert.True(Phone.Click("ButtonUseMissile"));
        Assert.Contains("CALL SUPPORT!", Phone.Screen());
        Assert.True(Phone.Click("ButtonOK"));
        Phone.Run(0.5f);
        player.Hurt(10f);
        Assert.Equal(100f, player.Health);
        Phone.Run(3f);
        Assert.Equal(20, MoneySystem.Instance.GetCurrentRubys());
        player.Hurt(10f);
        Assert.Equal(90f, player.Health);

        Phone.Run(2f);
        Assert.True(Phone.Click("ButtonUseMissile"));
        // The second use charges 5 rubies at once, and its missiles damage zombies within 3 s.
        Assert.Equal(15, MoneySystem.Instance.GetCurrentRubys());
        Phone.Run(3f);
        Assert.NotEmpty(damages);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AFogLevelBringsItsFogAndASnowLevelItsSnowAfterTheirIntros()
    {
        Game.Fresh();
        // Stage 1 completed plus level 1 completed make stage 2's levels 1 and 2 playable from the
        // map.
        PlayerPrefsManager.SetCompletedStage(1);
        PlayerPrefsManager.SetCompletedLevel(1);
        StartLevel(2, 1);
        Assert.Contains("Fog hides", Phone.Screen());
        Phone.Click("ButtonDialog");
        Phone.Click("ButtonDialog");
        Phone.Run(1);
        GameObject fog = Root("Fog(Clone)");
        // The fog appears at (0, 2, 0), and the 2D lighting stays off in this level.
        Assert.Equal(new Vector3(0f, 2f, 0f), fog.transform.position);
        Assert.False(Camera.main.GetComponent<Light2D.LightingSystem>().enabled);

        StartLevel(2, 2);
        Assert.Contains("Snow falls", Phone.Screen());
        Assert.NotNull(Root("Snow(Clone)"));
        // Starting level 2 reaches the snow intro; the fog object is gone and the fog theme's
        // visit count is 1.
        Assert.Null(Root("Fog(Clone)"));
        Assert.Equal(1, PlayerPrefsManager.GetInt("ENVI_VISIT_COUNTFog"));
    }

    [Fact]
    public void TheFireGrenadeLeavesAFireThatBurnsTheZombiesInItFourTimesOverItsDurationAndSlowsThem()
    {
        Game.Fresh();
        PlayerPrefsManager.SetInt("FIRE_GRE_UNLOCK", 1);
        Game.StartLevel();
        List<float> damages = new List<float>();
        EventManager.Instance.AddListener<OnPlayerDoDamageToEnemy>(e => damages.Add(e.amount));
        BaseEnemy zombie = null;
        // Waits up to 15 s until the lowest zombie is at or below screen y 900 before aiming the
        // throw at it.
        for (float t = 0f; t < 15f && (zombie == null || Camera.main.WorldToScreenPoint(zombie.transform.position).y > 900f); t += 0.1f)
        {
            Phone.Run(0.1f);
            zombie = Lowest();
        }
        Vector3 at = Camera.main.WorldToScreenPoint(zombie.transform.position);

        Phone.Drag(Slot2X, Slot2Y, at.x, at.y);
        Phone.Run(1.5f);
        Assert.NotEmpty(damages);
        float y = zombie.transform.position.y;
        Phone.Run(0.4f);
        // Over 0.4 s in the fire the zombie moves down only 0.05 to 0.35 units.
        Assert.InRange(y - zombie.transform.position.y, 0.05f, 0.35f);
        Phone.Run(2f);
        Assert.All(damages, d => Assert.Equal(25f, d));
        // Every burn does 25. Four burns on a 150-health zombie leave 50, so the health bar's x
        // scale is 50/150, about 0.333.
        Assert.Equal(50f / 150f, zombie.healthBarFill.localScale.x, 3);
        int burns = damages.Count;
        Phone.Run(1f);
        // One more second adds no burns, so the fire has ended.
        Assert.Equal(burns, damages.Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ADarkLevelGetsTheNightVisionOnceItIsUnlocked()
    {
        Game.Fresh();
        PlayerPrefsManager.SetCompletedLevel(3);
        PlayerPrefsManager.SetInt("ENVI_VISIT_COUNTDarkest", 1);
        PlayerPrefsManager.SetInt("NIGHT_VISIONVISON_UNLOCK_KEY", 1);
        StartLevel(1, 4);
        Phone.Run(6);

        // With the night vision unlocked, the first light under positionSpawnFlashLight is the
        // NightVision clone.
        Assert.Equal("NightVision(Clone)", Finder.Instance.playerController.positionSpawnFlashLight.GetChild(0).name);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AnEnergyBarFedOverItsMaximumLightsEveryPart()
    {
        Game.Fresh();
        GameObject go = new GameObject("EnergyBar");
        // The object is inactive while parts are assigned, so the component starts with both parts
        // already in place.
        go.SetActive(false);
        ProgressPartUI bar = go.AddComponent<ProgressPartUI>();
        bar.parts = new[] { new GameObject("Part1"), new GameObject("Part2") };
        go.SetActive(true);

        // The over-full case: every part must end up lit, with no error.
        bar.SetProgress(3f, 2f);

        Assert.All(bar.parts, part => Assert.True(part.activeSelf));
    }
}
