/*
 * Spawns the boss prefab at spawnPosition and gives it positions read from scene objects. Each
 * DOTweenPath's waypoints are copied into a new list, while the center attack position uses the
 * path object's transform position rather than its waypoints.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossTrumpSpawner : AbstractBossSpawner
{
    [Header("Boss Trump Spawner")]
    public DOTweenPath normalMovePath;
    public Transform closeRangeAttackPosition;
    public DOTweenPath centerAtackPosition;
    public DOTweenPath throwingPath;
    public DOTweenPath shootingPath;
    
    private BossTrump boss;

    public BossTrumpSpawner()
    {
        
    }

    protected override void SpawnBoss()
    {
        GameObject bossObject = Instantiate(bossPrefab);
        bossObject.transform.position = spawnPosition.position;
        boss                          = bossObject.GetComponent<BossTrump>();
        boss.startPosition            = startPosition.position;
        // New lists copy wps, so changes the boss makes to its lists leave the path's own
        // waypoints unchanged.
        boss.normalMovePath           = new List<Vector3>(normalMovePath.wps);
        boss.closeRangeAttackPosition = closeRangeAttackPosition.position;
        boss.centerAttackPosition     = centerAtackPosition.transform.position;
        boss.shootingPath             = new List<Vector3>(shootingPath.wps);
        boss.throwingPath = new List<Vector3>(throwingPath.wps);
    }
}
