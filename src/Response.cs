/// <summary>
/// Result of a money or store operation; status 0 is success (see MoneySystem).
/// </summary>
public class Response
{
    public enum Status
    {
        SUCCESS = MoneySystem.STATUS_SUCCESS
    }

    public int status;
    public string message;

    public Response(int status, string message)
    {
        this.status = status;
        this.message = message;
    }
}
