/// <summary>
/// Three named states, with NONE as the default zero value.
/// </summary>
public enum DIALOG_STATE
{
    NONE,
    FULL_TEXT,
    COMPLETED
}
