/// <summary>
/// The three kinds of slot: Weapon, Explosion and PowerUp.
/// </summary>
public enum SlotType
{
    Weapon,
    Explosion,
    PowerUp
}
