/// <summary>
/// Event payload pairing an item info with its isEquiped flag.
/// </summary>
public class OnGrenadeEquipChange : IEventParameterBase
{
    public BaseItemInfor itemInfor;
    public bool isEquiped = false;
}
