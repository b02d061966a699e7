/*
 * Grenade that tags itself as a normal grenade, explodes when its mover reports arrival, and hides
 * by handing its object to SpawnerManager.Destroy.
 */
using UnityEngine;

public class GrenadeNormal : BaseGrenade
{
    protected override void Awake()
    {
        base.Awake();
        grenadeType = ITEM_TYPE.NORMAL_GRENADE;
    }
    protected override void Move()
    {
        // The completion callback is assigned before Move starts, so an arrival reported during
        // the move still reaches DoExplosive.
        this.mover.OnCompleteMoving = OnCompleteMoving;
        this.mover.Move();
    }
    void OnCompleteMoving(Vector2 endPosition)
    {
        DoExplosive();
    }
    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
