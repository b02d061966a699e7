/*
 * Start fills destinations from the children once, then each GetExWaypoints call advances one
 * shared index and appends that target to a copy of the route.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathDestinations : MonoBehaviour
{
    public Transform[] destinations;
    

    public bool useChild;
    /// <summary>
    /// Starts at -1 so the first call picks index 0.
    /// </summary>
    private int currentIndex = -1;

    private void Start()
    {
        GetDestinationsFromChilds();
    }

    void GetDestinationsFromChilds() // Optional
    {
        if (!useChild)
            return;
        // Children are used only when no destinations were assigned.
        if (destinations.Length == 0)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform child in transform)
            {
                list.Add(child);
            }
            destinations = list.ToArray();
        }
    }

    public Vector3[] GetExWaypoints(Vector3[] waypoints)
    {
        if (destinations.Length == 0)
            return waypoints;
        // The caller's array stays unchanged.
        List<Vector3> list = new List<Vector3>(waypoints);
        currentIndex++;
        if (currentIndex == destinations.Length)
            currentIndex = 0;

        list.Add(destinations[currentIndex].position);

        return list.ToArray();
    }
}
