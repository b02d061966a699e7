/// <summary>
/// An event parameter with no data, marking a zombie's death in the rat-fight mini game.
/// </summary>
public class OnMiniGameRatFightZombieDead : IEventParameterBase
{

}
