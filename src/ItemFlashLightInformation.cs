/// <summary>
/// Vision item information with two extra values for the flash light.
/// </summary>
[System.Serializable]
public class ItemFlashLightInformation : BaseItemVisionInformation {
    public float flashLightFar;
    public float flashLightWidth;
}
