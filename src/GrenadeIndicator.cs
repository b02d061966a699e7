using UnityEngine;

/// <summary>
/// Marks where a grenade will land while the player drags it out of its slot: a circle of the given
/// radius under the finger.
/// </summary>
public class GrenadeIndicator : InstanceManager<GrenadeIndicator>
{
    public GameObject indicator;

    public void Show(Vector3 position, float radius, ITEM_TYPE type)
    {
        Vector3 indicatorPosition = indicator.transform.position;
        indicatorPosition.x = position.x;
        indicatorPosition.y = position.y;
        indicator.transform.position = indicatorPosition;
        // The circle sprite is one unit across, so a radius r needs a scale of 2r.
        indicator.transform.localScale = Vector3.one * radius * 2f;
        indicator.SetActive(true);
    }

    public void Hide()
    {
        indicator.SetActive(false);
    }
}
