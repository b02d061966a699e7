// Stand-in for the Unity engine: Physics2D queries, RaycastHit2D, ForceMode2D (not the real engine).
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// Unlike Unity's RaycastHit2D, this has no fraction or centroid.
    /// </summary>
    public struct RaycastHit2D
    {
        private Collider2D hitCollider;
        private Vector2 hitPoint;
        private Vector2 hitNormal;
        private float hitDistance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            hitCollider = collider;
            hitPoint = point;
            hitNormal = normal;
            hitDistance = distance;
        }

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Vector2 point
        {
            get { return hitPoint; }
        }

        public Vector2 normal
        {
            get { return hitNormal; }
        }

        public float distance
        {
            get { return hitDistance; }
        }

        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return hitCollider != null ? hitCollider.attachedRigidbody : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        private const int PointShape = 0;
        private const int CircleShape = 1;
        private const int BoxShape = 2;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        private struct Query
        {
            public int kind;
            public Vector2 center;
            public float radius;
            public Vector2 half;
            public Vector2 u;
            public Vector2 v;
        }

        private struct Found
        {
            public RaycastHit2D hit;
            public float spread;
            public int index;
        }

        #region Casts

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(Point(origin), direction, distance, layerMask));
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Point(origin), direction, distance, layerMask);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(Point(start), end - start, (end - start).magnitude, layerMask));
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Point(start), end - start, (end - start).magnitude, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(Circle(origin, radius), direction, distance, layerMask));
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Circle(origin, radius), direction, distance, layerMask);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(Box(origin, size, angle), direction, distance, layerMask));
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Box(origin, size, angle), direction, distance, layerMask);
        }

        #endregion

        #region Overlaps

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return First(Colliders(Cast(Point(point), Vector2.zero, 0f, layerMask)));
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(Cast(Point(point), Vector2.zero, 0f, layerMask));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return First(Colliders(Cast(Circle(point, radius), Vector2.zero, 0f, layerMask)));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(Cast(Circle(point, radius), Vector2.zero, 0f, layerMask));
        }

        internal static bool Contains(Collider2D collider, Vector2 point)
        {
            return Overlaps(Point(point), collider);
        }

        #endregion

        #region Queries

        private static Query Point(Vector2 point)
        {
            Query q = new Query();
            q.kind = PointShape;
            q.center = point;
            return q;
        }

        private static Query Circle(Vector2 center, float radius)
        {
            Query q = Point(center);
            q.kind = CircleShape;
            q.radius = Mathf.Abs(radius);
            return q;
        }

        private static Query Box(Vector2 center, Vector2 size, float angle)
        {
            Query q = Point(center);
            q.kind = BoxShape;
            q.half = new Vector2(Mathf.Abs(size.x) * 0.5f, Mathf.Abs(size.y) * 0.5f);
            float radians = angle * Mathf.Deg2Rad;
            q.u = new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
            q.v = new Vector2(-q.u.y, q.u.x);
            return q;
        }

        private static Query Moved(Query q, Vector2 delta)
        {
            q.center += delta;
            return q;
        }

        private static float Reach(Query q)
        {
            return q.kind == CircleShape ? q.radius : q.half.magnitude;
        }

        private static float MinExtent(Query q)
        {
            return q.kind == CircleShape ? q.radius : Mathf.Min(q.half.x, q.half.y);
        }

        private static Vector2 ClosestOnQuery(Query q, Vector2 p)
        {
            if (q.kind == CircleShape)
            {
                return q.center + Clamp(p - q.center, q.radius);
            }
            if (q.kind == BoxShape)
            {
                Vector2 d = p - q.center;
                float x = Mathf.Clamp(Vector2.Dot(d, q.u), -q.half.x, q.half.x);
                float y = Mathf.Clamp(Vector2.Dot(d, q.v), -q.half.y, q.half.y);
                return q.center + q.u * x + q.v * y;
            }
            return q.center;
        }

        private static Vector2 Clamp(Vector2 v, float length)
        {
            return v.sqrMagnitude > length * length ? v.normalized * length : v;
        }

        private static Vector2 ClosestOnCollider(Collider2D c, Vector2 p)
        {
            Vector2 center = c.WorldCenter;
            if (c.IsCircle)
            {
                return center + Clamp(p - center, c.WorldRadius);
            }
            Vector2 half = c.WorldHalfSize;
            return new Vector2(Mathf.Clamp(p.x, center.x - half.x, center.x + half.x), Mathf.Clamp(p.y, center.y - half.y, center.y + half.y));
        }

        /// <summary>
        /// Box colliders are taken as aligned to the world axes whatever their rotation; only a
        /// query box can turn, while in Unity both do.
        /// </summary>
        private static bool Overlaps(Query q, Collider2D c)
        {
            Vector2 center = c.WorldCenter;
            if (c.IsCircle || q.kind != BoxShape)
            {
                Vector2 p = c.IsCircle ? ClosestOnQuery(q, center) : q.center;
                Vector2 d = p - ClosestOnCollider(c, p);
                float r = c.IsCircle ? 0f : q.radius;
                return d.sqrMagnitude <= r * r + 1e-9f;
            }
            Vector2 half = c.WorldHalfSize;
            Vector2 t = q.center - center;
            Vector2[] axes = { new Vector2(1f, 0f), new Vector2(0f, 1f), q.u, q.v };
            foreach (Vector2 a in axes)
            {
                float ra = half.x * Mathf.Abs(a.x) + half.y * Mathf.Abs(a.y);
                float rb = q.half.x * Mathf.Abs(Vector2.Dot(q.u, a)) + q.half.y * Mathf.Abs(Vector2.Dot(q.v, a));
                if (Mathf.Abs(Vector2.Dot(t, a)) > ra + rb)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Sweeps

        private static bool RayHit(Vector2 o, Vector2 d, float maxDistance, Collider2D c, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            Vector2 center = c.WorldCenter;
            if (c.IsCircle)
            {
                float r = c.WorldRadius;
                Vector2 m = o - center;
                float b = Vector2.Dot(m, d);
                float k = Vector2.Dot(m, m) - r * r;
                if (k <= 0f)
                {
                    return true;
                }
                float disc = b * b - k;
                if (b > 0f || disc < 0f)
                {
                    return false;
                }
                t = -b - Mathf.Sqrt(disc);
                normal = (o + d * t - center).normalized;
                return t <= maxDistance;
            }
            Vector2 half = c.WorldHalfSize;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y;
                float da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? center.x - half.x : center.y - half.y);
                float hi = (axis == 0 ? center.x + half.x : center.y + half.y);
                if (Mathf.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da;
                float t2 = (hi - oa) / da;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = axis == 0 ? new Vector2(-Mathf.Sign(da), 0f) : new Vector2(0f, -Mathf.Sign(da));
                }
                tMax = Mathf.Min(tMax, t2);
            }
            if (tMin > tMax || tMax < 0f)
            {
                return false;
            }
            if (tMin <= 0f)
            {
                t = 0f;
                normal = -d;
                return true;
            }
            t = tMin;
            return t <= maxDistance;
        }

        /// <summary>
        /// Unity solves for the exact time of impact; here the shape moves along the sweep in steps
        /// the size of the smaller least extent of the two shapes, raised to at least 0.001 and to
        /// a 4096th of the range, then bisects 24 times, so the reported distance is an
        /// approximation.
        /// </summary>
        private static bool SweepHit(Query q, Vector2 d, float maxDistance, Collider2D c, out float t)
        {
            t = 0f;
            if (Overlaps(q, c))
            {
                return true;
            }
            float reach = Reach(q) + (c.IsCircle ? c.WorldRadius : c.WorldHalfSize.magnitude);
            float along = Vector2.Dot(c.WorldCenter - q.center, d);
            float start = Mathf.Max(0f, along - reach);
            float end = Mathf.Min(maxDistance, along + reach);
            if (start > end)
            {
                return false;
            }
            float colliderExtent = c.IsCircle ? c.WorldRadius : Mathf.Min(c.WorldHalfSize.x, c.WorldHalfSize.y);
            float step = Mathf.Max(Mathf.Max(Mathf.Min(MinExtent(q), colliderExtent), 0.001f), (end - start) / 4096f);
            float previous = start;
            for (float s = start; ; s += step)
            {
                s = Mathf.Min(s, end);
                if (Overlaps(Moved(q, d * s), c))
                {
                    float lo = previous;
                    float hi = s;
                    for (int i = 0; i < 24; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (Overlaps(Moved(q, d * mid), c))
                        {
                            hi = mid;
                        }
                        else
                        {
                            lo = mid;
                        }
                    }
                    t = hi;
                    return true;
                }
                if (s >= end)
                {
                    return false;
                }
                previous = s;
            }
        }

        private static RaycastHit2D[] Cast(Query q, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            bool sweep = distance > 0f && d.sqrMagnitude > 0f;
            List<Found> found = new List<Found>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float t = 0f;
                Vector2 normal = Vector2.zero;
                Vector2 point;
                if (sweep && q.kind == PointShape)
                {
                    if (!RayHit(q.center, d, distance, c, out t, out normal))
                    {
                        continue;
                    }
                    point = q.center + d * t;
                }
                else
                {
                    if (sweep ? !SweepHit(q, d, distance, c, out t) : !Overlaps(q, c))
                    {
                        continue;
                    }
                    Vector2 center = q.center + d * t;
                    // For a box cast this is the collider point nearest the box centre at impact,
                    // which need not be where the box touches; Unity reports the contact point.
                    point = ClosestOnCollider(c, center);
                    normal = center - point;
                    if (normal.sqrMagnitude < 1e-12f)
                    {
                        normal = center - c.WorldCenter;
                    }
                    normal = normal.sqrMagnitude < 1e-12f ? -d : normal.normalized;
                }
                Found f = new Found();
                f.hit = new RaycastHit2D(c, point, normal, t);
                f.spread = (point - q.center).sqrMagnitude;
                f.index = found.Count;
                found.Add(f);
            }
            found.Sort(CompareFound);
            RaycastHit2D[] hits = new RaycastHit2D[found.Count];
            for (int i = 0; i < hits.Length; i++)
            {
                hits[i] = found[i].hit;
            }
            return hits;
        }

        private static int CompareFound(Found a, Found b)
        {
            if (a.hit.distance != b.hit.distance)
            {
                return a.hit.distance.CompareTo(b.hit.distance);
            }
            if (a.spread != b.spread)
            {
                return a.spread.CompareTo(b.spread);
            }
            return a.index.CompareTo(b.index);
        }

        #endregion

        private static RaycastHit2D First(RaycastHit2D[] hits)
        {
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        private static Collider2D First(Collider2D[] colliders)
        {
            return colliders.Length > 0 ? colliders[0] : null;
        }

        private static Collider2D[] Colliders(RaycastHit2D[] hits)
        {
            Collider2D[] colliders = new Collider2D[hits.Length];
            for (int i = 0; i < hits.Length; i++)
            {
                colliders[i] = hits[i].collider;
            }
            return colliders;
        }
    }
}
