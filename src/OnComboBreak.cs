/// <summary>
/// Event signal with no fields; only its type carries meaning.
/// </summary>
public class OnComboBreak : IEventParameterBase
{
}
