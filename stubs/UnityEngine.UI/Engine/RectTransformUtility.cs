// Stand-in for the Unity engine: RectTransformUtility (not the real engine).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The ray through the screen point (from cam, or straight into an overlay canvas when cam is null)
        // meets the rectangle's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
            Vector3 direction = Vector3.forward;
            if (cam != null)
            {
                origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
                direction = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2f)) - origin;
            }
            Vector3 normal = Cross(corners[3] - corners[0], corners[1] - corners[0]);
            if (Dot(normal, normal) < 1e-12f)
            {
                normal = Vector3.forward;
            }
            float along = Dot(direction, normal);
            if (along > -1e-9f && along < 1e-9f)
            {
                worldPoint = Vector3.zero;
                return false;
            }
            // A plane behind the ray's origin gives a negative distance and still counts as a hit
            // here; Unity's version returns false in that case.
            float distance = Dot(rect.position - origin, normal) / along;
            worldPoint = origin + direction * distance;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector3 across = corners[3] - corners[0];
            Vector3 up = corners[1] - corners[0];
            Vector3 offset = world - corners[0];
            float aa = Dot(across, across);
            float au = Dot(across, up);
            float uu = Dot(up, up);
            float det = aa * uu - au * au;
            if (det <= 0f)
            {
                return false;
            }
            float oa = Dot(offset, across);
            float ou = Dot(offset, up);
            float u = (oa * uu - ou * au) / det;
            float v = (ou * aa - oa * au) / det;
            // Points on the right and top edges count as inside here; Unity's Rect.Contains test
            // leaves them out.
            return u >= 0f && u <= 1f && v >= 0f && v <= 1f;
        }

        private static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }
}
