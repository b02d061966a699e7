/*
 * A projectile that flies a curved path to the player's blood position at constant speed and hurts
 * the player on arrival. Any damage it takes slows the tween briefly.
 */
using DG.Tweening;
using UnityEngine;

public class ProjectileCurveDamageToPlayer : DamageableEntity
{
    public override void StartMoving()
    {
        base.StartMoving();

        MoveWithCurve(gameObject.transform.position, player.positionCreateBlood.position);
    }

    protected void MoveWithCurve(Vector2 from, Vector2 to)
    {
        var path = HA_MoveHelper.Instance.GetCurvePath(from, to);

        // With SetSpeedBased, speed is in units per second rather than a duration, so a longer
        // curve takes longer to fly.
        tweenMove = gameObject.transform.
        DOPath(path.ToArray(), speed)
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
