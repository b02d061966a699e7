/// <summary>
/// Event parameter marking a successful player revive.
/// </summary>
public class OnReviveSuccess : IEventParameterBase
{
    
}
