/// <summary>
/// An event parameter with no data; the type alone marks the player's death.
/// </summary>
public class OnPlayerDead : IEventParameterBase
{

}
