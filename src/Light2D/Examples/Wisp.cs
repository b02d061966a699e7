/*
 * Each frame, pushes the object's Rigidbody2D with a fixed force in the arrow-key direction and
 * turns LineLight toward the mouse.
 */
using UnityEngine;

namespace Light2D.Examples
{
    public class Wisp : MonoBehaviour
    {
        // Inspector props
        public float Force;
        public GameObject LineLight;

        private void Update()
        {
            var step = Vector2.zero;

            if (Input.GetKey(KeyCode.UpArrow))
                step += new Vector2(0, 1);

            if (Input.GetKey(KeyCode.DownArrow))
                step += new Vector2(0, -1);

            if (Input.GetKey(KeyCode.RightArrow))
                step += new Vector2(1, 0);

            if (Input.GetKey(KeyCode.LeftArrow))
                step += new Vector2(-1, 0);

            // Opposite keys cancel to zero, and that case is skipped. Normalizing keeps a diagonal
            // push the same size as a straight one.
            if (step.sqrMagnitude > 0.0001f)
            {
                var force = step.normalized * Force;
                GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Force);
            }

            var angle = Util.AngleZ(Util.GetMousePosInUnits() - (Vector2) transform.position);

            // The angle is used as degrees about the z axis.
            LineLight.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
