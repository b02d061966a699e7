/*
 * Moves an enemy along its waypoint list with one DOTween tween held in tweenMove, and each call
 * that starts a tween kills the old one first. Waypoint callbacks record the index reached, which
 * Reverse uses to walk back and KnockBack uses to resume with only the points left. The slow-down
 * value is stored and copied onto each new tween's time scale, and pausing toggles the tween,
 * guarded by isPause.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the enemy through its waypoints at the enemy's speed. The tween path starts at the current
/// position, so waypoint index 0 is the start and index i is waypoints[i - 1].
/// </summary>
public class WaypointsEnemyMover : AbstractEnemyMover
{
    [HideInInspector]
    public List<Vector3> waypoints = new List<Vector3>();

    private Tween tweenMove;
    private Action onCompletePath;
    private int currentWaypointIndex;
    private float currentSpeedPercent = 1f;

    public override void Move(Action OnCompletePath = null)
    {
        KillTween();
        onCompletePath = OnCompletePath;
        isMovingCompleted = false;
        IsTemporaryStop = false;
        isPause = false;
        currentWaypointIndex = 0;

        // The tween is speed-based, so enemy.speed is in units per second: a 10-unit path at speed
        // 2 takes 5 seconds.
        tweenMove = gameObject.transform.DOPath(waypoints.ToArray(), enemy.speed)
            .SetEase(Ease.Linear)
            .SetSpeedBased()
            .OnWaypointChange(OnWaypointChange)
            .OnUpdate(FireEvtUpdate)
            .OnComplete(OnCompleteMoving);
        // This keeps a slow-down that was set before Move or during an earlier tween.
        tweenMove.timeScale = currentSpeedPercent;
    }

    private void OnWaypointChange(int index)
    {
        currentWaypointIndex = index;
        FireEvtWaypointChanged(index);
    }

    private void OnCompleteMoving()
    {
        tweenMove = null;
        isMovingCompleted = true;
        FireEvtMovingCompleted();
        if (onCompletePath != null)
        {
            onCompletePath();
        }
    }

    public override void StopMoving(bool forceStop = false)
    {
        base.StopMoving(forceStop);
        KillTween();
        FireEvtMovingKilled();
    }

    protected override void SetSlowDownPercent(float percent)
    {
        currentSpeedPercent = percent;
        if (tweenMove != null)
        {
            tweenMove.timeScale = percent;
        }
    }

    public override void PauseMoving()
    {
        if (isPause)
            return;
        isPause = true;
        if (tweenMove != null)
        {
            tweenMove.TogglePause();
        }
    }

    public override void ResumeMoving()
    {
        if (!isPause)
            return;
        isPause = false;
        if (tweenMove != null)
        {
            tweenMove.TogglePause();
        }
    }

    /// <summary>
    /// Walks back through the waypoints already reached, taking the given time for the whole way.
    /// </summary>
    public override void Reverse(float duration)
    {
        KillTween();
        isPause = false;

        var backWaypoints = new List<Vector3>();
        // With index 3 the way back is waypoints[2], [1], [0], and the position the path began
        // from is not revisited.
        for (int i = Mathf.Min(currentWaypointIndex, waypoints.Count) - 1; i >= 0; i--)
        {
            backWaypoints.Add(waypoints[i]);
        }
        // When nothing has been reached yet, the enemy stays where it is.
        if (backWaypoints.Count == 0)
            return;

        // The duration is in seconds for the whole way, and no callbacks are attached, so no
        // waypoint, update or completion events fire.
        tweenMove = gameObject.transform.DOPath(backWaypoints.ToArray(), duration)
            .SetEase(Ease.Linear);
    }

    /// <summary>
    /// Pushes the enemy away along direction, then goes on with the waypoints not reached yet.
    /// </summary>
    public override void KnockBack(Vector3 direction, float force)
    {
        if (isPause || isMovingCompleted || tweenMove == null)
            return;

        KillTween();
        // With index 2 and five waypoints, this keeps waypoints[2] to [4].
        var remainWaypoints = waypoints.GetRange(currentWaypointIndex, waypoints.Count - currentWaypointIndex);
        var knockBackPosition = gameObject.transform.position + direction.normalized * force;

        // After a fixed 0.1-second shove, the list is cut to those points and Move restarts from
        // where the enemy landed.
        tweenMove = gameObject.transform.DOMove(knockBackPosition, 0.1f)
            .OnComplete(() =>
            {
                waypoints = remainWaypoints;
                Move(onCompletePath);
            });
        tweenMove.timeScale = currentSpeedPercent;
    }

    private void KillTween()
    {
        if (tweenMove == null)
            return;
        tweenMove.Kill();
        tweenMove = null;
    }
}
