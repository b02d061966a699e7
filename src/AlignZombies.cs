/*
 * Stops an enemy moving along waypoints once it reaches its last stretch and lines up with another
 * finished enemy below it. It also pulls a path's final point back from a boundary between that
 * point and the player. OnEnable attaches three handlers to the WaypointsEnemyMover. The waypoint
 * handler sets isLast, and from then on every update does a downward linecast. It halts this mover
 * when a nearby object with the same layer and tag has already completed its movement.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AlignZombies : MonoBehaviour
{
    bool isLast;
    public float distanceLineCast;
    public float distanceToAlignOthers;
    public float closePlayerLevel;
    public LayerMask boundLayer;
    float baseAlignAmount = 0.5f;
    Transform playerTrans;
    WaypointsEnemyMover enemyMover;

    /// <summary>
    /// Nothing here resets isLast, so once set it stays true for this component.
    /// </summary>
    void EnemyMover_OnWaypointChanged(int index)
    {
        // With two or fewer waypoints, the first waypoint change already counts as the last
        // stretch.
        if (enemyMover.waypoints.Count <= 2)
        {
            isLast = true;
            return;
        }

        if (index == 1)
        {
            isLast = true;
        }
    }

    private void EnemyMover_OnMovingCompleted()
    {
    }

    private void EnemyMover_OnUpdate()
    {
        if (!isLast)
            return;
        if (enemyMover.isMovingCompleted)
            return;

        // The line runs straight down in world space for distanceLineCast units. LinecastAll also
        // returns this enemy's own collider, which is why the self check below is needed.
        var hits = Physics2D.LinecastAll(transform.position, transform.position - Vector3.up * distanceLineCast);

        foreach (var other in hits)
        {
            var gObj = other.collider.gameObject;
            if (gObj.layer != gameObject.layer)
                continue;
            if (gObj == gameObject)
                continue;

            var distance = Vector3.Distance(gObj.transform.position, transform.position);
            var distanceToPlayer = Vector3.Distance(Finder.Instance.playerController.transform.position, transform.position);
            // All three conditions must hold: the other enemy is closer than
            // distanceToAlignOthers, it has completed its movement, and its tag matches this one.
            if (distance < distanceToAlignOthers && gObj.GetComponent<AbstractEnemyMover>().isMovingCompleted && gameObject.tag.Equals(gObj.tag))
            {
                enemyMover.StopMoving(false);
            }
        }
    }

    private void OnEnable()
    {
        // The player transform is looked up by tag on every enable and is only read by
        // GetEndPointWps.
        playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
        enemyMover = GetComponent<WaypointsEnemyMover>();

        // Without a mover no handlers are attached, so the update logic never runs.
        if (enemyMover == null)
            return;

        enemyMover.OnMovingCompleted += EnemyMover_OnMovingCompleted;
        enemyMover.OnWaypointChanged += EnemyMover_OnWaypointChanged;
        enemyMover.OnUpdate += EnemyMover_OnUpdate;
    }

    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Needs at least one waypoint. The list copy leaves the caller's array unchanged. If a
    /// boundLayer collider lies between the last point and the player, the last point becomes the
    /// hit point moved back toward the path by 0.5 × closePlayerLevel. For example,
    /// closePlayerLevel 2 gives a 1-unit offset. The new point's z is 0.
    /// </summary>
    public Vector3[] GetEndPointWps(Vector3[] wps)
    {
        var newWps = new List<Vector3>(wps);
        var point = new Vector2(wps[wps.Length - 1].x, wps[wps.Length - 1].y);
        var player = new Vector2(playerTrans.position.x, playerTrans.position.y);
        var hit = Physics2D.Linecast(point, player, boundLayer);
        if (hit.collider != null)
        {
            var hitPoint = hit.point;
            hitPoint += (point - player).normalized * baseAlignAmount * closePlayerLevel;
            newWps.RemoveAt(newWps.Count - 1);
            newWps.Add(new Vector3(hitPoint.x, hitPoint.y, 0));
        }
        return newWps.ToArray();
    }
}
