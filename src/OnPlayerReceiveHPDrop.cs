/// <summary>
/// Event parameter marking receipt of an HP drop.
/// </summary>
public class OnPlayerReceiveHPDrop : IEventParameterBase
{
    
}
