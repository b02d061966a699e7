/// <summary>
/// Event signal with no data; subscribers react to its type alone.
/// </summary>
public class OnInfinityQuestComplete : IEventParameterBase
{

}
