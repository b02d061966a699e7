// Stand-in for the Light2D lighting library: Util helpers (not the real library).
using UnityEngine;

namespace Light2D
{
    public static class Util
    {
        public static float AngleZ(Vector2 direction)
        {
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

        public static Vector2 GetMousePosInUnits()
        {
            return Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
