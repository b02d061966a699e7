/// <summary>
/// An event parameter with no data, marking the end of the rat-fight mini game.
/// </summary>
public class OnMiniGameRatFightEnd : IEventParameterBase
{

}
