using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BossDrAlienSpawner : AbstractBossSpawner
{
    [Header("Boss Dr Alien Spawner")]
    /// <summary>
    /// Danh sách điểm đến để đi qua đi lại
    /// </summary>
    public DOTweenPath normalMovePath;

    /// <summary>
    /// Điểm đến để đứng và sẵn sàng khi tấn công
    /// </summary>
    public DOTweenPath centerAtackPosition;

    /// <summary>
    /// Danh sách điểm đến khi tấn công boss 01
    /// </summary>
    public DOTweenPath allyMovePath01;

    /// <summary>
    /// Tấn công tầm ngắn cho boss 01
    /// </summary>
    public Transform allyCloseRangePosition01;

    /// <summary>
    /// Đường tấn công cho boss 01
    /// </summary>
    public DOTweenPath allyAttackPath01;

    /// <summary>
    /// Vị trí bắt đầu tấn công mưa tên lửa
    /// </summary>
    public DOTweenPath missileRainStartAttackPositions;
    /// <summary>
    /// Vị trí bắt đầu chuẩn bị để tấn công mưa tên lửa
    /// </summary>
    public DOTweenPath missileRainPreparePositions;


    public Transform deadPosition;
    private BossDrAlien boss;

    protected override void SpawnBoss()
    {
        var enemyObj = Instantiate(bossPrefab);
        enemyObj.transform.position = spawnPosition.position; // set current position is the first position on the tween line

        boss = enemyObj.GetComponent<BossDrAlien>();
        boss.startPosition = startPosition.position;

        //Boss 0: Central Boss
        boss.normalMovePath = new List<Vector3>(normalMovePath.wps);
        boss.centerAttackPosition = centerAtackPosition.transform.position;


        //Boss 01: Ally Boss
        boss.allyBossCloseRangeAttackPosition01 = allyCloseRangePosition01.position;
        boss.allyBossNormalMovePath01 = new List<Vector3>(allyMovePath01.wps);
        boss.allyBossAttackPath01 = new List<Vector3>(allyAttackPath01.wps);
        boss.allyBossCenterAttack01 = allyAttackPath01.transform.position;


        // Other attack for drAlien
        boss.missileRainStartAttackingPositions = new List<Vector3>(missileRainStartAttackPositions.wps);
        boss.missileRainPreparePositions = new List<Vector3>(missileRainPreparePositions.wps);
        boss.deadPosition = deadPosition.position;
    }
}
