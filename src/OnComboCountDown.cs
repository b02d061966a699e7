/// <summary>
/// Event payload holding the time left and total duration as floats.
/// </summary>
public class OnComboCountDown : IEventParameterBase
{
    public float timeLeft;
    public float totalDuration;
}
