/// <summary>
/// An event parameter for a completed stage level, with a flag for whether the player was hurt.
/// </summary>
public class OnPlayerCompleteStageLevel : IEventParameterBase
{
    public bool IsHurt;
}
