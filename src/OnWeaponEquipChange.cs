/// <summary>
/// An event parameter with a weapon's info and whether that weapon is now equipped.
/// </summary>
public class OnWeaponEquipChange : IEventParameterBase
{
    public BaseWeaponInfor weaponInfor;
    public bool isEquiped;
}
