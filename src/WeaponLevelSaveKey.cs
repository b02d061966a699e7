/// <summary>
/// Seven named keys, numbered by declaration order starting at zero.
/// </summary>
public enum WeaponLevelSaveKey
{
    M4A1_LEVEL,
    SHOTGUN_LEVEL,
    FLAME_LEVEL,
    BLAKE_KEY,
    CHAINSAW_LEVEL,
    ROCKET_LEVEL,
    MINIGUN_LEVEL
}
