/*
 * Creates the boss at spawnPosition and hands it world positions read from scene markers: its
 * start, the normal path's waypoints and the rush start and end. The remote zombie paths are
 * passed as path components rather than as positions.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss02HulkMilitarySpawner : AbstractBossSpawner
{
    [Header("Boss Hulk Military Spawner")]
    public DOTweenPath normalMovePath;
    public Transform rushPreparePosition;
    public Transform rushDestinationPosition;
    public DOTweenPath[] remoteZombiePaths;

    private Boss02HulkMilitary boss;

    protected override void SpawnBoss()
    {
        GameObject bossObject = Instantiate(bossPrefab);
        bossObject.transform.position = spawnPosition.position;
        boss                         = bossObject.GetComponent<Boss02HulkMilitary>();
        boss.startPosition           = startPosition.position;
        // Copies the waypoints into a new list, so changes to the boss's list do not touch the
        // path's own waypoints.
        boss.normalMovePath          = new List<Vector3>(normalMovePath.wps);
        boss.rushPreparePosition     = rushPreparePosition.position;
        boss.rushDestinationPosition = rushDestinationPosition.position;
        boss.remoteZombiePaths       = remoteZombiePaths;
    }
}
