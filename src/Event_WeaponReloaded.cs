/// <summary>
/// Event parameter naming the weapon that was just reloaded.
/// </summary>
public class Event_WeaponReloaded : IEventParameterBase
{
    public BaseWeapon weapon;
}
