/*
 * Spawns the boss prefab at spawnPosition and passes it the start position, attack points and
 * movement paths taken from transforms and DOTween paths in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossIronManSpawner : AbstractBossSpawner
{
    [Header("BossIronManSpawner")]
    public DG.Tweening.DOTweenPath normalMovePath;

    public Transform closeRangeAttackPosition;
    public Transform centerAtackPosition;
    public DG.Tweening.DOTweenPath missileRainStartAttackPositions;
    public DG.Tweening.DOTweenPath missileRainPreparePositions;
    private BossIronMan boss;

    protected override void SpawnBoss()
    {
        var bossObj = Instantiate(bossPrefab);
        bossObj.transform.position = spawnPosition.position;
        boss = bossObj.GetComponent<BossIronMan>();
        boss.startPosition = startPosition.position;
        // Each path's waypoints are copied into a new list, so the boss gets its own list instead
        // of the path component's array.
        boss.normalMovePath = new List<Vector3>(normalMovePath.wps);
        boss.closeRangeAttackPosition = closeRangeAttackPosition.position;
        boss.centerAttackPosition = centerAtackPosition.position;
        boss.missileRainStartAttackingPositions = new List<Vector3>(missileRainStartAttackPositions.wps);
        boss.missileRainPreparePositions = new List<Vector3>(missileRainPreparePositions.wps);
    }
}
