/*
 * A projectile that travels a straight two-point path from its position to the player's blood
 * position at constant speed, then hurts the player and hides. Any damage it takes slows the tween
 * briefly.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ProjectileStraightDamageToPlayer : DamageableEntity
{
    public override void StartMoving()
    {
        base.StartMoving();
        MoveStraightToTarget(gameObject.transform.position, player.positionCreateBlood.position);
    }

    protected void MoveStraightToTarget(Vector2 from, Vector2 to)
    {
        // A path with only start and end points is a straight line, and speed-based timing makes
        // speed units per second.
        var waypoints = new List<Vector3>();
        waypoints.Add(from);
        waypoints.Add(to);

        tweenMove = gameObject.transform.
        DOPath(waypoints.ToArray(), speed)
            .SetEase(Ease.Linear)
            .SetSpeedBased()
            .OnComplete(() =>
            {
                OnCompleteMoving();
            });
    }

    protected override void OnTakeDamage()
    {
        base.OnTakeDamage();

        SlowDown();
    }
}
