/// <summary>
/// Takes damage; the extra information argument is optional and defaults to null.
/// </summary>
public interface IDamagable
{
    void TakeDamage(float amount, DamageExtraInfomation infomation = null);
}
