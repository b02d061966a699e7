/// <summary>
/// A vision item for dark levels: the energy it holds, spends while lit and recovers while off.
/// The player equips one vision item at a time.
/// </summary>
[System.Serializable]
public class BaseItemVisionInformation : BaseBonusAttributeInfor {
    public float energyMax;
    public float energyDecay;
    public float energyRecover;

    public BaseItemVisionInformation() {
        uniqueType = POWER_UP_UNIQUE.NIGHT_LIGHT;
    }
}
