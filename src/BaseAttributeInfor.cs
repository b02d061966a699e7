/// <summary>
/// Information for one base attribute, tagged with which attribute it is.
/// </summary>
[System.Serializable]
public class BaseAttributeInfor : BaseInfor {
    public ATTRIBUTE_TYPE type;
}
