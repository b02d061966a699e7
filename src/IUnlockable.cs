/// <summary>
/// Anything that can be unlocked through one Unlock call.
/// </summary>
public interface IUnlockable
{
    void Unlock();
}
