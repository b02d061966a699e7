/// <summary>
/// Event raised with isCompleted false when a support call starts, and true once its missiles are
/// done.
/// </summary>
public class OnSupportMissileCall : IEventParameterBase
{
    public bool isCompleted;
}
