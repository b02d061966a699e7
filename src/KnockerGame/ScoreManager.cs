/*
 * Holds the running score. AddPoint adds a Point delta, clamps gold and enemy counts at zero, and
 * raises OnPointChanged with the total, which UIController and GameManager listen to.
 */
using UnityEngine;


namespace KnockerGame
{
    public class ScoreManager : InstanceManager<ScoreManager>
    {
        public event System.Action<Point> OnPointChanged;

        private Point currentPoint;
        public Point CurrentPoint
        {
            get
            {
                return currentPoint;
            }

            set
            {
                currentPoint = value;
            }
        }

        void Start()
        {
            // The total starts at zero gold and zero enemies when Start runs.
            CurrentPoint = new Point(0, 0);
        }

        void OnDestroy()
        {
            // Clearing the event drops the subscribers' references when the manager goes away.
            OnPointChanged = null;
        }

        public void AddPoint(Point point)
        {
            CurrentPoint += point;
            // Example: 3 gold plus a delta of -5 gives -2, which is stored as 0.
            if (CurrentPoint.goldNumber < 0) CurrentPoint.goldNumber = 0;
            if (CurrentPoint.enemyNumber < 0) CurrentPoint.enemyNumber = 0;

            if (OnPointChanged != null)
            {
                OnPointChanged(CurrentPoint);
            }
        }

    }
}
