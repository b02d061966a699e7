/// <summary>
/// Holds a state id and three optional callbacks. Entering, running and exiting the state each call
/// their callback only when one is set. FreeState clears all three, so later calls do nothing until
/// new callbacks are assigned.
/// </summary>
public class BaseState : IState
{
    public SimpleGameDelegate OnEnterState;
    public SimpleGameDelegate OnDuringState;
    public SimpleGameDelegate OnExitState;

    private readonly string id;

    public string Id
    {
        get
        {
            return id;
        }
    }

    public BaseState(string id)
    {
        this.id = id;
    }

    public void EnterState()
    {
        if (OnEnterState != null)
            OnEnterState();
    }

    public void RunState()
    {
        if (OnDuringState != null)
            OnDuringState();
    }

    public void ExitState()
    {
        if (OnExitState != null)
            OnExitState();
    }

    public void FreeState()
    {
        OnEnterState = null;
        OnDuringState = null;
        OnExitState = null;
    }
}
