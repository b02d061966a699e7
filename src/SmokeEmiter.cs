using UnityEngine;

/// <summary>
/// A point on the player's barrier that puffs smoke when an attack lands near it.
/// </summary>
public class SmokeEmiter : MonoBehaviour
{
    public GameObject smokePrefab;

    public void Emit()
    {
        GameObject smoke = SpawnerManager.Instance.Instantiate(smokePrefab);
        smoke.transform.position = gameObject.transform.position;
        smoke.transform.rotation = gameObject.transform.rotation;
    }
}
