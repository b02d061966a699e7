/// <summary>
/// State machine contract: states are registered first, then switched to.
/// </summary>
public interface IFSM
{
    void RegisterState(IState state);

    void SwitchState(IState state);
}
