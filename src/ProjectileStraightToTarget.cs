/*
 * A projectile that can first turn toward targetPosition, then tweens in a straight line to it at
 * constant speed. On arrival it invokes OnFinishMoveToTarget instead of hurting the player. Any
 * damage it takes slows the tween for 0.5 seconds. OnDisable resets damageability, the look-at
 * flag and the callback, so each reuse must set them again.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ProjectileStraightToTarget : DamageableEntity
{
    [Header("ProjectileStraightToTarget")]
    public float lookAtTargetExtraAngle;
    [HideInInspector]
    public Vector3 targetPosition;
    public System.Action<ProjectileStraightToTarget> OnFinishMoveToTarget;

    [HideInInspector]
    public bool IsLookAtTarget;

    public override void StartMoving()
    {
        base.StartMoving();

        // The rotation is applied once, before the tween starts, and is not updated during flight.
        LookAtTarget();
        MoveStraightToTarget(gameObject.transform.position, targetPosition);
    }

    protected void MoveStraightToTarget(Vector2 from, Vector2 to)
    {
        var waypoints = new List<Vector3>();
        waypoints.Add(from);
        waypoints.Add(to);

        tweenMove = gameObject.transform.
        DOPath(waypoints.ToArray(), speed)
            .SetEase(Ease.Linear)
            .SetSpeedBased()
            .OnComplete(() =>
            {
                // With no subscriber, arrival does nothing and the projectile stays at the target.
                if (OnFinishMoveToTarget != null) OnFinishMoveToTarget(this);
            });
    }

    protected override void OnTakeDamage()
    {
        base.OnTakeDamage();

        SlowDown();
    }

    private void LookAtTarget()
    {
        if (!IsLookAtTarget) return;
        HA_RotateHelper.Instance.LookAtDestination(gameObject, targetPosition, lookAtTargetExtraAngle);
    }

    private void OnDisable()
    {
        IsCanTakeDamage = true;
        IsLookAtTarget = false;
        OnFinishMoveToTarget = null;
    }
}
