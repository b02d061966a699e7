/// <summary>
/// Event payload carrying the current combo count after a change.
/// </summary>
public class OnComboModified : IEventParameterBase
{
    public int currentCombo;
}
