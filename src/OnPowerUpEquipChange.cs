/// <summary>
/// Event payload pairing a bonus attribute info with its isEquiped flag.
/// </summary>
public class OnPowerUpEquipChange : IEventParameterBase
{
    public BaseBonusAttributeInfor itemInfor;
    public bool isEquiped = false;
}
