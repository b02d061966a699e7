/// <summary>
/// Three outcome values for an operation: Success, Fail and CantHandleThis.
/// </summary>
public enum ReturnResult
{
    Success,
    Fail,
    CantHandleThis
}
