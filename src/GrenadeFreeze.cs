/*
 * Ice grenade that explodes when its mover reports arrival, freezes every enemy in the hit list
 * for affectDuration, and then hands its object back to SpawnerManager.
 */
using UnityEngine;

public class GrenadeFreeze : BaseGrenade {
    protected override void Awake() {
        base.Awake();
        grenadeType = ITEM_TYPE.ICE_GRENADE;
    }
    protected override void Move() {
        // The callback is assigned before Move starts, so the arrival report reaches this grenade.
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition) {
        this.DoExplosive();
    }

    protected override void HandleHits(RaycastHit2D[] hits) {
        CommonHelper.Instance.FreezeEnemys(hits, affectDuration);
    }
    protected override void Hide() {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
