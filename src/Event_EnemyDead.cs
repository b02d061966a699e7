public class Event_EnemyDead : IEventParameterBase
{
    public BaseEnemy deadEnemy;
}
