/// <summary>
/// Event payload with no fields; raising the event is the whole message.
/// </summary>
public class RemoteConfigUpdatedEvent : IEventParameterBase
{
}
