/// <summary>
/// Event parameter that carries the enemy that has died.
/// </summary>
public class OnEnemyDead : IEventParameterBase
{
    public BaseEnemy deadEnemy;
}
