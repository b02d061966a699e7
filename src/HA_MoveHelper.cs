/*
 * Lazily created helper that builds ballistic arc paths between two points using 2D physics
 * gravity. CalculateCurvePathData sets a peak 20% above the rise and solves the launch velocity
 * and flight time. GetCurvePath samples the resulting parabola into points for tweening, and
 * DrawCurvePath draws the same curve with debug lines. A target lower than the start is handled by
 * computing the arc from the target back to the start and, in GetCurvePath, reversing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class HA_MoveHelper
{
    private static HA_MoveHelper _Instance;
    /// <summary>
    /// This is read once when the helper is created, so later changes to Physics2D.gravity are not
    /// seen.
    /// </summary>
    float gravity = Physics2D.gravity.y;

    public static HA_MoveHelper Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new HA_MoveHelper();
            return _Instance;
        }
    }

    /// <summary>
    /// Draw path move to destination use debug
    /// </summary>
    public void DrawCurvePath(Vector3 from, Vector3 to)
    {
        CurvePathData pathData = CalculateCurvePathData(from, to);

        Vector3 previousPoint = from;

        if (to.y - from.y < 0f)
        {
            DrawCurvePath(to, from);
            return;
        }

        if (to.y == from.y)
        {
            Debug.DrawLine(from, to, Color.green);
            return;
        }

        int resoliution = 30;
        for (int i = 1; i <= resoliution; i++)
        {
            float simulationTime = (i / (float)resoliution) * pathData.timeToTarget;
            Vector3 displacement = pathData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
            Vector3 drawPoint = from + displacement;
            Debug.DrawLine(previousPoint, drawPoint, Color.green);
            previousPoint = drawPoint;
        }
    }

    /// <summary>
    /// Get all point in paths
    /// </summary>
    public List<Vector3> GetCurvePath(Vector3 from, Vector3 to, bool IsReverse = false)
    {
        CurvePathData pathData = CalculateCurvePathData(from, to);

        Vector3 previousPoint = from;

        // Swapping the ends keeps the rise positive so the square roots stay real, and IsReverse
        // flips the points back so they run from the original start.
        if (to.y - from.y < 0f)
        {
            return GetCurvePath(to, from, true);
        }

        // at the same height the arc has no rise and takes no time: a straight line
        if (to.y == from.y)
        {
            return new List<Vector3>() { from, to };
        }

        List<Vector3> drawPoints = new List<Vector3>();
        int resoliution = 30;
        for (int i = 1; i <= resoliution; i++)
        {
            // Each sample is the position at time i/30 of the flight under constant gravity: p =
            // v*t + g*t²/2.
            float simulationTime = (i / (float)resoliution) * pathData.timeToTarget;
            Vector3 displacement = pathData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
            Vector3 drawPoint = from + displacement;
            // Adding the previous point makes the list start at from. The last computed sample is
            // dropped, and the exact destination is added after the loop instead.
            drawPoints.Add(previousPoint);
            previousPoint = drawPoint;
        }
        drawPoints.Add(to);

        if (IsReverse)
        {
            drawPoints.Reverse();
        }
        return drawPoints;
    }

    private CurvePathData CalculateCurvePathData(Vector3 from, Vector3 to)
    {
        float height = to.y - from.y;
        // The peak height is 1.2 times the rise; for example, a rise of 5 gives a peak of 6.
        height += height * 0.2f;// add 20% more than height of destination

        float displacementFromHeight = to.y - from.y;
        Vector3 displacementXZ = new Vector3(to.x - from.x, 0, to.z - from.z);

        // Flight time is the time up to the peak plus the time falling from the peak to the
        // target. With gravity -10 and a rise of 5, that is sqrt(1.2) + sqrt(0.2) ≈ 1.095 + 0.447
        // = 1.54 s.
        float timeToTarget = Mathf.Sqrt(-2 * height / gravity) + Mathf.Sqrt(2 * (displacementFromHeight - height) / gravity);
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2 * gravity * height);
        Vector3 velocityXZ = displacementXZ / timeToTarget;

        // The horizontal velocity covers the x and z offset in exactly the flight time. The
        // vertical term is multiplied by -Sign(gravity), which is +1 for the usual negative
        // gravity.
        return new CurvePathData(velocityXZ + velocityY * -Mathf.Sign(gravity), timeToTarget);
    }
}
