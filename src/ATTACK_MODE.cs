/// <summary>
/// Two ways of attacking: firing the gun or throwing a grenade.
/// </summary>
public enum ATTACK_MODE
{
    GUN,
    GRENADE,
}
