/// <summary>
/// Names the success status code by reusing MoneySystem's constant, so both always match.
/// </summary>
public static class OperationStatus
{
    public const int SUCCESS = MoneySystem.STATUS_SUCCESS;
}
