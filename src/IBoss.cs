/// <summary>
/// Marker interface; GameQuestManager counts any enemy implementing it as a boss.
/// </summary>
public interface IBoss
{
}
