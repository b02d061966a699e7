/// <summary>
/// What killed an enemy decides its dead effect: zombieExpPrefabs holds one prefab per type from
/// Normal on, and None uses the first one.
/// </summary>
public enum DamagedByType
{
    None,
    Normal,
    Explosion,
    Electric,
}
