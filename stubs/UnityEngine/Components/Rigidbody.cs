// Stand-in for the Unity engine: Rigidbody2D and Rigidbody (not the real engine).
using UnityEngine;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2 pendingForce;

        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                pendingForce += force;
            }
        }

        /// <summary>
        /// Both bodies here move only by their velocity, with no gravity or collisions, unlike
        /// Unity, which applies gravity by default.
        /// </summary>
        private void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            velocity += pendingForce / mass * dt;
            pendingForce = Vector2.zero;
            Vector2 step = velocity * dt;
            transform.position += new Vector3(step.x, step.y, 0f);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        private void FixedUpdate()
        {
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }
}
