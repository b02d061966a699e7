using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Throwing grenades in a level started from the map: a finger put down on a charged grenade slot, dragged out
// and lifted over the field throws the grenade there; lifted back over the slot, or put down on a slot still
// charging, it throws nothing.
public class GrenadeJobTests
{
    // The first grenade slot sits at the bottom right of the screen.
    const float SlotX = 1800f, SlotY = 160f;

    static InGameItemSlot Slot()
    {
        return Object.FindObjectsOfType<InGameItemSlot>().Single(s => s.name == "GrenadeSlot1");
    }

    // Lets the zombies walk until one is well inside the screen; its screen point.
    static Vector3 ZombieOnScreen()
    {
        for (float t = 0f; t < 15f; t += 0.1f)
        {
            BaseEnemy zombie = Object.FindObjectsOfType<BaseEnemy>().OrderBy(z => z.transform.position.y).FirstOrDefault();
            if (zombie != null)
            {
                Vector3 screen = Camera.main.WorldToScreenPoint(zombie.transform.position);
                if (screen.y < 900f)
                    return screen;
            }
            Phone.Run(0.1f);
        }
        throw new Xunit.Sdk.XunitException("no zombie came on screen");
    }

    [Fact]
    public void DraggingAChargedSlotOntoAZombieThrowsTheGrenadeThereAndAfterChargingASecondOneKillsIt()
    {
        Game.Fresh();
        Game.StartLevel();
        List<float> damages = new List<float>();
        int killed = 0;
        EventManager.Instance.AddListener<OnPlayerDoDamageToEnemy>(e => damages.Add(e.amount));
        EventManager.Instance.AddListener<OnEnemyDead>(e => killed++);
        Vector3 zombie = ZombieOnScreen();

        Phone.Drag(SlotX, SlotY, zombie.x, zombie.y);
        Phone.Run(0.6f);
        Assert.True(Slot().recuperateCover.fillAmount > 0.8f);
        Assert.Equal(ATTACK_MODE.GUN, Finder.Instance.playerController.attackMode);
        Phone.Run(1f);
        Assert.NotEmpty(damages);
        Assert.All(damages, d => Assert.Equal(100f, d));
        Assert.Equal(0, killed);

        Phone.Run(1f);
        zombie = ZombieOnScreen();
        Phone.Drag(SlotX, SlotY, zombie.x, zombie.y);
        Phone.Run(1.5f);
        Assert.True(killed >= 1);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ASlotLiftedOverItselfOrStillChargingThrowsNothing()
    {
        Game.Fresh();
        Game.StartLevel();
        int killed = 0;
        EventManager.Instance.AddListener<OnEnemyDead>(e => killed++);
        Vector3 zombie = ZombieOnScreen();

        // Put down on the slot and lifted there: the throw is called off, the slot stays charged.
        Phone.Tap(SlotX, SlotY);
        Phone.Run(0.3f);
        Assert.Equal(0f, Slot().recuperateCover.fillAmount);
        Assert.Equal(ATTACK_MODE.GUN, Finder.Instance.playerController.attackMode);

        // One throw, then at once a second drag while the slot charges: only the first grenade flies.
        Phone.Drag(SlotX, SlotY, zombie.x, zombie.y);
        Phone.Run(0.6f);
        Phone.Drag(SlotX, SlotY, zombie.x, zombie.y);
        Phone.Run(0.6f);
        Assert.InRange(Slot().recuperateCover.fillAmount, 0.5f, 0.8f);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
