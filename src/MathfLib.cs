using UnityEngine;

public static class MathfLib
{
    /// <summary>
    /// Clamps an euler angle (0..360) to within limit degrees either side of 0; 100 with a
    /// limit of 90 gives 90, 300 gives -60.
    /// </summary>
    public static float ClampAngleFromZero(float angle, float limit)
    {
        if (angle > 180f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, -limit, limit);
    }
}
