/// <summary>
/// Serializable attribute data that carries a single shield value.
/// </summary>
[System.Serializable]
public class ShieldInfor : BaseAttributeInfor {
    public float shield;
}
