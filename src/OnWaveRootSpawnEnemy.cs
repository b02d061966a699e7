/// <summary>
/// Event parameter with a spawned enemy and its running spawn count.
/// </summary>
public class OnWaveRootSpawnEnemy : IEventParameterBase
{
    public BaseEnemy _enemy;
    public int _totalZombieSpawned;
}
