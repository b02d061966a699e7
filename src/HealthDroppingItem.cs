using UnityEngine;

/// <summary>
/// Gives player more health bonus, from 50% of current health.
/// </summary>
public class HealthDroppingItem : DroppingItem
{
    // Health = 50% of player current health
    public float bonusHeathPercent = 0.5f;

    void Awake ()
    {
        droppingItem = DROPPING_ITEM.HEALTH;
    }

    public override void Use ()
    {
        base.Use ();

        if (Finder.Instance.playerController != null) {
            Finder.Instance.playerController.Health += bonusHeathPercent * Finder.Instance.playerController.maxHealth;
        }
    }
}
