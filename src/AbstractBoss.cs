/// <summary>
/// Boss enemy that reports its maximum and current health through the global boss-health event.
/// </summary>
public abstract class AbstractBoss : BaseEnemy, IBoss
{
    protected virtual void TriggerEventBossHealthChange()
    {
        GlobalEventsTrigger.TriggerEventBossHealthChange(maxHealth, health);
    }
}
