/*
 * Spawns the boss prefab at spawnPosition and hands its child component the positions set up in
 * the scene: start position, roaming waypoints, close-range attack point and the rock spawn
 * points.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Boss04KrakenSpawner : AbstractBossSpawner
{
    [Header("Boss04KrakenSpawner")]
    public DOTweenPath normalMovePath;
    public Transform closeRangeAttackPosition;
    public Transform[] powerJumpRockSpawnPositions;
    private Boss04KrakenChild boss;

    protected override void SpawnBoss()
    {
        var go = Instantiate(bossPrefab);
        go.transform.position = spawnPosition.position;
        boss = go.GetComponent<Boss04KrakenChild>();
        boss.startPosition = startPosition.position;
        // Copies the path's waypoints so the boss gets its own list.
        boss.normalMovePath = new List<Vector3>(normalMovePath.wps);
        boss.closeRangeAttackPosition = closeRangeAttackPosition.position;
        boss.powerJumpRockFallingPositionRange = GetPowerJumpRockSpawnPositionRange();
    }

    protected virtual List<Vector3> GetPowerJumpRockSpawnPositionRange()
    {
        List<Vector3> returnResult = new List<Vector3>();
        // Collects world positions in array order; an empty array gives an empty list.
        for (int i = 0; i < powerJumpRockSpawnPositions.Length; i++)
        {
            returnResult.Add(powerJumpRockSpawnPositions[i].position);
        }
        return returnResult;
    }
}
