/*
 * Variant of the enemy thrower bullet that flies in a straight line to the destination and turns
 * to face it, instead of following an arc.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Bullet that shooted by enemy thrower
/// </summary>
public class BulletEnemyThrowerStraight : BulletEnemyThrower
{
    protected override void Move()
    {
        MoveToDestination(gameObject.transform.position, destination);
    }

    private void MoveToDestination(Vector2 from, Vector2 to)
    {
        // Duration is Manhattan distance divided by speed, so diagonal throws take longer than
        // their straight-line length suggests.
        float timeMove = HA_SpaceHelper.Instance.GetDistanceMahattan(from, to) / speed;

        gameObject.transform.DOMove(to, timeMove).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnCompleteMoving();
        });

        HA_RotateHelper.Instance.LookAtDestination(gameObject, to);
    }
}
