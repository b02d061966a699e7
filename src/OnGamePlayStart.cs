/// <summary>
/// An event parameter with no data; the type alone marks the start of gameplay.
/// </summary>
public class OnGamePlayStart : IEventParameterBase
{

}
