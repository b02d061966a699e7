/// <summary>
/// An event parameter with no data; the type alone marks the daily bonus as done.
/// </summary>
public class EventDailyBonusDone : IEventParameterBase
{

}
