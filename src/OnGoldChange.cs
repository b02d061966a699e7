/// <summary>
/// An event parameter with the amount of gold changed and the resulting gold total.
/// </summary>
public class OnGoldChange : IEventParameterBase
{
    public int changeAmounts;
    public int currentTotalGolds;
}
