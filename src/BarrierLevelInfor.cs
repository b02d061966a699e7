using UnityEngine;

/// <summary>
/// The barrier prefab the player gets from the given barrier level on.
/// </summary>
[System.Serializable]
public class BarrierLevelInfor {
    public int level;
    public GameObject barrierPrefab;
}
