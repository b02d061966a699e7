/// <summary>
/// Exposes the money system's success status code under the name OK.
/// </summary>
public static class ResponseStatus
{
    public const int OK = MoneySystem.STATUS_SUCCESS;
}
