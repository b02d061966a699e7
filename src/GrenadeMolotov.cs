/*
 * Fire grenade that explodes where its mover stops and leaves a lingering area effect at that
 * point. The effect receives the grenade's radius, damage, duration, rate, collider offset, layer
 * mask and weapon type, plus a movement slowdown. The HandleHits override is empty, so the hit
 * list from the explosion is not used here, and the effect object carries the lasting impact.
 */
using UnityEngine;

public class GrenadeMolotov : BaseGrenade {
    [Header("GrenadeMolotov")]
    public GameObject rangeAffectPrefab;
    /// <summary>
    /// This is copied onto each spawned area effect as its SpeedDownPercent.
    /// </summary>
    public float speedDownPercent = 0.7f;
    protected override void Awake() {
        base.Awake();
        grenadeType = ITEM_TYPE.FIRE_GRENADE;
    }

    protected override void Move() {
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition) {
        DoExplosive();
        // The area effect is placed at the position the mover reported, not at the grenade's
        // current transform.
        SpawnRangeAffect(endPosition);
    }

    private void SpawnRangeAffect(Vector2 position) {
        GameObject rangeAffect = SpawnerManager.Instance.Instantiate(rangeAffectPrefab);
        rangeAffect.transform.position = position;
        RangeAffectMolotov molotovAffect = rangeAffect.GetComponent<RangeAffectMolotov>();
        // Init comes first, the slowdown is set next, and StartAffect runs last, so the effect
        // starts with every value in place.
        molotovAffect.Init(radius, damage, affectDuration, affectRate, colliderOffset, layerMaskCollider, damageWeaponType);
        molotovAffect.SpeedDownPercent = speedDownPercent;
        molotovAffect.StartAffect();
    }

    protected override void HandleHits(RaycastHit2D[] hits) {
        
    }

    protected override void Hide() {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
