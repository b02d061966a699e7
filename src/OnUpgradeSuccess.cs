/// <summary>
/// An event parameter with the newly reached level and the upgraded item's info.
/// </summary>
public class OnUpgradeSuccess : IEventParameterBase
{
	public int currentLevel;
	public BaseInfor baseInfor;
}
