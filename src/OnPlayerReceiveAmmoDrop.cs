/// <summary>
/// Event parameter marking receipt of an ammo drop.
/// </summary>
public class OnPlayerReceiveAmmoDrop : IEventParameterBase
{
    
}
