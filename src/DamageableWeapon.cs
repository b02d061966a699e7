/// <summary>
/// Two values: NONE, the default zero value, then Grenade.
/// </summary>
public enum DamageableWeapon
{
    NONE,
    Grenade,
}
