using UnityEngine;

/// <summary>
/// A thrown arc: the launch velocity and the time the throw takes to reach its target.
/// </summary>
public struct CurvePathData
{
    public readonly Vector3 initialVelocity;
    public readonly float timeToTarget;

    public CurvePathData(Vector3 initialVelocity, float timeToTarget)
    {
        this.initialVelocity = initialVelocity;
        this.timeToTarget = timeToTarget;
    }
}
