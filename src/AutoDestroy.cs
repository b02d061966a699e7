/*
 * Passes its object to SpawnerManager.Destroy delay seconds after each enable.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float delay = 0.5f;

    void OnEnable()
    {
        Invoke("Destroy", delay);
    }

    void Destroy()
    {
        SpawnerManager.Instance.Destroy(this.gameObject);
    }
}
