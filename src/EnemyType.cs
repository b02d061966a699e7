/// <summary>
/// Three enemy kinds, with Zombie_Dog as the default zero value.
/// </summary>
public enum EnemyType
{
    Zombie_Dog,
    Zombie_Bat,
    Zombie_Bomber
}
