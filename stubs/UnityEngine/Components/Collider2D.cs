// Stand-in for the Unity engine: Collider2D, BoxCollider2D, CircleCollider2D (not the real engine).
using UnityEngine;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        public Bounds bounds
        {
            get
            {
                Vector2 half = IsCircle ? new Vector2(WorldRadius, WorldRadius) : WorldHalfSize;
                Vector2 center = WorldCenter;
                return new Bounds(new Vector3(center.x, center.y, transform.position.z), new Vector3(half.x * 2f, half.y * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Physics2D.Contains(this, point);
        }

        internal abstract bool IsCircle { get; }

        internal virtual float WorldRadius
        {
            get { return 0f; }
        }

        internal virtual Vector2 WorldHalfSize
        {
            get { return Vector2.zero; }
        }

        /// <summary>
        /// Offset and box size follow only position and lossyScale, not rotation, so a box stays
        /// aligned to the world axes; in Unity the collider turns with its transform.
        /// </summary>
        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 position = transform.position;
                Vector3 scale = transform.lossyScale;
                return new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool IsCircle
        {
            get { return false; }
        }

        internal override Vector2 WorldHalfSize
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * scale.x) * 0.5f, Mathf.Abs(size.y * scale.y) * 0.5f);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool IsCircle
        {
            get { return true; }
        }

        internal override float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            }
        }
    }
}
