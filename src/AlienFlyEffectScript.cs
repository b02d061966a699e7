/*
 * Hides an optional explosion object at start and lets callers switch it on later; every toggle
 * quietly does nothing when no object is assigned.
 */
using UnityEngine;

public class AlienFlyEffectScript : MonoBehaviour
{
    public GameObject explosionDisappear;

    private void Start()
    {
        SetActiveEffectExplosion(false);
    }

    public void SetActiveEffectExplosion(bool enable)
    {
        if (explosionDisappear == null)
            return;
        explosionDisappear.SetActive(enable);
    }

    public void EnableEffectExplosion()
    {
        SetActiveEffectExplosion(true);
    }
}
