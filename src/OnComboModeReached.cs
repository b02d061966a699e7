/// <summary>
/// Event parameter object carrying one integer amount field.
/// </summary>
public class OnComboModeReached : IEventParameterBase
{
    public int amount;
}
