/*
 * Moves a UI handle along the straight track between two points while it is dragged and reports
 * where it sits as a value from -1 at the min end to 1 at the max end. When the drag ends, the
 * handle snaps back to the middle and the value returns to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Light2D.Examples
{
    /// <summary>
    /// This class provides data about custom ui slider value.
    /// </summary>
    public class UICustomSlider : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Returns current slider value.
        /// </summary>
        /// <value>The value.</value>
        public float Value { get; private set; }
        // Inspector props
        [SerializeField]
        private Vector2 _minPos;
        [SerializeField]
        private Vector2 _maxPos;

        private void Awake()
        {
            // The Inspector endpoints are offsets local to this object. They are turned into world
            // points once, so the track stays fixed while the handle itself moves.
            _minPos = transform.TransformPoint(_minPos);
            _maxPos = transform.TransformPoint(_maxPos);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 projInterval = (_maxPos - _minPos) / 2f;
            Vector2 proj = Vector3.Project(eventData.position - _minPos, _maxPos - _minPos);

            bool isFirstHalf = proj.sqrMagnitude < (proj - (_maxPos - _minPos)).sqrMagnitude;

            // A projection farther from the midpoint than half the track lies past an end, so it
            // is clamped to that end. For example, with a track from (0,0) to (10,0), a pointer at
            // x 2 gives -0.6, and a pointer at x -3 clamps to -1.
            if ((proj - projInterval).sqrMagnitude > projInterval.sqrMagnitude)
            {
                proj = (isFirstHalf) ? Vector2.zero : _maxPos - _minPos;
            }

            Value = (proj - projInterval).magnitude / projInterval.magnitude * ((isFirstHalf) ? -1 : 1);

            proj += _minPos;

            transform.position = proj;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            transform.position = (_minPos + _maxPos) / 2f;
            Value = 0;
        }
    }
}
