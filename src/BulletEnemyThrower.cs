/*
 * Enemy projectile that, once activated, travels along an arched path to a preset destination and
 * damages the player on arrival, without testing collisions. SetMoveDestination must be called
 * before Active, because Active starts the tween from the current position to the stored
 * destination.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Bullet that shooted by enemy thrower
/// </summary>
public class BulletEnemyThrower : BaseBullet
{
    [ReadOnly]
    public float shieldPenetration; //chance hit without shield

    protected Vector2 destination;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected virtual void Init()
    {
    }

    public override void Active()
    {
        base.Active();
        // The whole flight is handed to a tween here; Update does not move this bullet.
        Move();
    }

    public virtual void SetMoveDestination(Vector2 destination)
    {
        this.destination = destination;
    }

    protected override void Move()
    {
        MoveWithCurve(gameObject.transform.position, destination);
    }

    private void MoveWithCurve(Vector2 from, Vector2 to)
    {
        System.Collections.Generic.List<Vector3> paths = HA_MoveHelper.Instance.GetCurvePath(from, to);

        // SetSpeedBased makes speed a rate in units per second instead of a duration, and the
        // linear ease keeps that rate steady along the path.
        gameObject.transform.DOPath(paths.ToArray(), speed).SetEase(Ease.Linear).SetSpeedBased().OnComplete(() =>
        {
            OnCompleteMoving();
        });
    }

    protected virtual void OnCompleteMoving()
    {
        // Damage lands on arrival whether or not the player is still at the destination.
        Finder.Instance.playerController.Hurt(damage, shieldPenetration);
        Finder.Instance.playerController.CreateBloodExp();
        HideBullet();
    }

    protected override void HideBullet()
    {
        base.HideBullet();
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
