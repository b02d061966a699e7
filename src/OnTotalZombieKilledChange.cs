/// <summary>
/// An event parameter with the current kill total and its change, both stored as floats.
/// </summary>
public class OnTotalZombieKilledChange : IEventParameterBase
{
    public float CurrentKills;
    public float ChangeValue;
}
