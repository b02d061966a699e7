/// <summary>
/// Event parameter with no data; raising it is itself the signal.
/// </summary>
public class OnWeaponAttack : IEventParameterBase
{
}
