/// <summary>
/// Endless quest goal kinds: kill, damage, purchase, whack and finished-combo counts.
/// </summary>
public enum InfinityQuestType
{
    KillTotalZombie,
    KillTotalBoss,
    SpendTotalDamage,
    BuyOnShop,
    WhackTotalMole,
    FinishComboMode
}
