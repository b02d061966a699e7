/// <summary>
/// Event payload carrying a single amount, zero by default.
/// </summary>
public class OnPlayerDoDamageToEnemy : IEventParameterBase
{
    public float amount = 0;
}
