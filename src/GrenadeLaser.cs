/*
 * A laser grenade. When its mover finishes, it asks MissileSupportController to spawn support
 * missiles at random points within radius of the landing spot, passing its own damage and radius.
 * It then plays its explosion effect and sound and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrenadeLaser : BaseGrenade
{
    [Header("Grenade Laser")]
    public int TotalMissileSupports = 3;
    public float MissileExpRadius = 1.5f;

    protected override void Awake()
    {
        base.Awake();

        grenadeType = ITEM_TYPE.LASER_GRENADE;
    }

    protected override void Move()
    {
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition)
    {
        CallMiniSupportMissile();
        Hide();
    }

    private void CallMiniSupportMissile()
    {
        MissileSupportController.Instance.SpawnMissiles(GetRandomPositions(), damage, radius);
    }

    private List<Vector2> GetRandomPositions()
    {
        List<Vector2> positions = new List<Vector2>();

        for (int i = 0; i < TotalMissileSupports; i++)
        {
            // Scaling insideUnitCircle by radius gives a point inside a disc; with radius 2, each
            // target lies within 2 units of the grenade. A TotalMissileSupports of zero yields an
            // empty list.
            Vector2 positionAddition = radius * Random.insideUnitCircle;
            Vector2 randomPosition = positionAddition + (Vector2)gameObject.transform.position;

            positions.Add(randomPosition);
        }

        return positions;
    }

    protected override void Hide()
    {
        SpawnExp();
        PlaySoundExp();

        SpawnerManager.Instance.Destroy(gameObject);
    }
}
