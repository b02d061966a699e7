/// <summary>
/// An event parameter with the amount of rubys changed and the resulting ruby total.
/// </summary>
public class OnRubyChange : IEventParameterBase
{
    public int changeAmounts;
    public int currentTotalRubys;
}
