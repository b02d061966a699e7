/*
 * Lazily created helper for Manhattan-distance math. It covers point-to-point distance, summed
 * path length over waypoint lists, travel time at a given speed, and the nearest of a set of
 * transforms. The waypoint totals are scaled by 100 before they are returned, and GetMoveDuration
 * divides that scaled length by the speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HA_SpaceHelper
{
    static HA_SpaceHelper _Instance;

    public static HA_SpaceHelper Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new HA_SpaceHelper();

            return _Instance;
        }
    }

    #region DISTANCES

    /// <summary>
    /// Get distance between 2 points with computed by Mahattan
    /// </summary>
    public float GetDistanceMahattan(Vector3 startPosition, Vector3 endPosition)
    {
        return Mathf.Abs(startPosition.x - endPosition.x) + Mathf.Abs(startPosition.y - endPosition.y) + Mathf.Abs(startPosition.z - endPosition.z);
    }

    /// <summary>
    /// Get duration of move distance
    /// </summary>
    public float GetMoveDuration(float speed, List<Vector2> waypoints)
    {
        // Speed must be non-zero, since float division by zero gives infinity, or NaN for an empty
        // path.
        return GetTotalDistanceOfWaypoints(waypoints) / speed;
    }

    /// <summary>
    /// Get duration of move distance
    /// </summary>
    public float GetMoveDuration(float speed, List<Vector3> waypoints)
    {
        return GetTotalDistanceOfWaypoints(waypoints) / speed;
    }

    /// <summary>
    /// Get total distance of waypoints
    /// </summary>
    public float GetTotalDistanceOfWaypoints(List<Vector2> waypoints)
    {
        float totalDistance = 0f;
        float distance = 0f;
        totalDistance += distance;
        // Fewer than two waypoints give zero; otherwise each consecutive pair adds its Manhattan
        // length.
        for (int i = 0; i < waypoints.Count - 1; i++)
        {
            distance = Instance.GetDistanceMahattan(waypoints[i + 1], waypoints[i]);
            totalDistance += distance;
        }
        // The sum is multiplied by 100, so a path of length 7 returns 700, and at speed 350
        // GetMoveDuration gives 2.
        totalDistance *= 100f;
        return totalDistance;
    }

    /// <summary>
    /// Get total distance of waypoints
    /// </summary>
    public float GetTotalDistanceOfWaypoints(List<Vector3> waypoints)
    {
        float totalDistance = 0f;
        float distance = 0f;
        totalDistance += distance;
        for (int i = 0; i < waypoints.Count - 1; i++)
        {
            distance = Instance.GetDistanceMahattan(waypoints[i + 1], waypoints[i]);
            totalDistance += distance;
        }
        // Uses the same 100 scale as the Vector2 overload, so both duration overloads agree for
        // the same points.
        totalDistance *= 100f;
        return totalDistance;
    }

    /// <summary>
    /// Get nearest transform between them with specify destination
    /// </summary>
    public Transform GetNearestTransform(Vector2 destination, Transform[] positions)
    {
        // The array must have at least one element, since index 0 is read before the loop.
        Transform nearest = positions[0];
        float nearestDis = GetDistanceMahattan(positions[0].position, destination);
        float targetDist = float.MaxValue;
        for (int i = 0; i < positions.Length; i++)
        {
            targetDist = GetDistanceMahattan(positions[i].position, destination);

            // The strict less-than keeps the earliest transform when distances tie, and index 0 is
            // compared against itself without replacing itself.
            if (targetDist < nearestDis)
            {
                nearest = positions[i];
                nearestDis = targetDist;
            }
        }
        return nearest;
    }
    #endregion
}
