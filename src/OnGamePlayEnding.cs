/// <summary>
/// An event parameter with no data; the type alone marks the end of gameplay.
/// </summary>
public class OnGamePlayEnding : IEventParameterBase
{

}
