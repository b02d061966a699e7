/// <summary>
/// Weapon kinds, one per weapon upgrader; the shop lists weapons in this order.
/// </summary>
public enum WEAPON_TYPE
{
    M4A1,
    AK47,
    FLAMEGUN,
    BLADEGUN,
    SHOTGUN,
    CHAINSAW,
    ROCKET,
    MINIGUN
}
