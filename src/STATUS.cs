/// <summary>
/// Success status code from the money system, under the name SUCCESS.
/// </summary>
public static class STATUS
{
    public const int SUCCESS = MoneySystem.STATUS_SUCCESS;
}
