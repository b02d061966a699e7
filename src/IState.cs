/// <summary>
/// A state with an Id plus enter, run, exit and free steps.
/// </summary>
public interface IState
{
    string Id { get; }

    void EnterState();

    void RunState();

    void ExitState();

    void FreeState();
}
