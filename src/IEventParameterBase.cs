/// <summary>
/// Marker for EventManager parameters; every listener and trigger type must implement it.
/// </summary>
public interface IEventParameterBase
{
}
