using UnityEngine;

/// <summary>
/// Its presence under a WaveRoot makes a boss level. The boss is created when the ready notice
/// ends and play begins.
/// </summary>
public abstract class AbstractBossSpawner : MonoBehaviour
{
    [Header("Boss Spawner")]
    public GameObject bossPrefab;
    public Transform spawnPosition;
    public Transform startPosition;

    protected virtual void Awake()
    {
        EventManager.Instance.AddListener<OnShowUpReadyEnd>(HandleOnShowUpReadyEnd);
    }

    private void HandleOnShowUpReadyEnd(OnShowUpReadyEnd eventParam)
    {
        SpawnBoss();
    }

    protected abstract void SpawnBoss();

    protected virtual void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnShowUpReadyEnd>(HandleOnShowUpReadyEnd);
    }
}
