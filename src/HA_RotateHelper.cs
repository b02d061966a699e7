using UnityEngine;

/// <summary>
/// Turns 2D objects so that their up axis points along a direction, as the weapons aim.
/// </summary>
public class HA_RotateHelper
{
    private static HA_RotateHelper _Instance;

    public static HA_RotateHelper Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new HA_RotateHelper();
            return _Instance;
        }
    }

    /// <summary>
    /// Rotate object to look at destination, plus extraAngle degrees
    /// </summary>
    public void LookAtDestination(GameObject obj, Vector3 destination, float extraAngle = 0f)
    {
        RotateByDirection(obj, destination - obj.transform.position, extraAngle);
    }

    /// <summary>
    /// Rotate object to direction, plus extraAngle degrees
    /// </summary>
    public void RotateByDirection(GameObject obj, Vector3 direction, float extraAngle = 0f)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f + extraAngle;
        obj.transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
