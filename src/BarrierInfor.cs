using UnityEngine;

/// <summary>
/// A barrier power-up; the player equips one barrier at a time.
/// </summary>
[System.Serializable]
public class BarrierInfor : BaseBonusAttributeInfor {
    public GameObject barrierPrefab;

    public BarrierInfor() {
        uniqueType = POWER_UP_UNIQUE.BARRIER;
    }
}
