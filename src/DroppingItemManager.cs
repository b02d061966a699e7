using System.Collections.Generic;
using UnityEngine;

public class DroppingItemManager : InstanceManager<DroppingItemManager>
{
    /// <summary>
    /// Prefabs of items can be drop by a zombies.
    /// </summary>
    public GameObject[] itemPrefabs;
    /// <summary>
    /// The possibility of dropping an item from an enemy that been killed.
    /// </summary>
    public float droppingPosibility = 0.5f;

    public float lifeTime = 2f;

    public float intervalItemDelayUsing = 1f;

    private WaveRoot currentWave;
    private int totalZombies;

    // Chứa các item drop logic
    private List<DropItemLogicBase> _dropItemLogics;

    // Chứa thông tin item drop đợi kích hoạt
    private Dictionary<int, ItemDropInformation> waitForDropItemsBucket = new Dictionary<int, ItemDropInformation> ();

    private bool IsActive = true;

    void Start ()
    {	
        currentWave = GameLevelController.Instance.GetCurrentLevelWave ();

        if (currentWave.HasBoss) {// Không drop item ở màn boss!
            IsActive = false;
            return;
        }

        RegisterListeners ();

        totalZombies = currentWave.TotalZombies;

        LoadDropItemLogics ();
    }

    private void RegisterListeners ()
    {
        EventManager.Instance.AddListener<OnEnemyDead> (On_EnemyDead);
        EventManager.Instance.AddListener<OnWaveRootSpawnEnemy> (OnWaveRootSpawnEnemy);
        EventManager.Instance.AddListener<OnReviveSuccess> (OnReviveSuccess);
    }

    private void RemoveAllListeners ()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead> (On_EnemyDead);
        EventManager.Instance.RemoveListener<OnReviveSuccess> (OnReviveSuccess);
        EventManager.Instance.RemoveListener<OnWaveRootSpawnEnemy> (OnWaveRootSpawnEnemy);
    }

    private void LoadDropItemLogics ()
    {
        // Lấy danh sách các logic drop item
        int selectedStage = PlayerPrefsManager.GetSelectedStage ();
        int currentLevel = PlayerPrefsManager.GetSelectedLevel ();

        _dropItemLogics = DataManager.Instance.GetDropItemLogics (selectedStage, currentLevel);

        // init item drop logics
        foreach (var logic in _dropItemLogics) {
            logic.Init ();
        }
        HA_DebugHelper.Log (string.Format ("Load {0} drop item logics success!", _dropItemLogics.Count));
    }

    public ReturnResult AddDropItemToWaitingBucket (int index, ItemDropInformation information)
    {
        if (IsBucketOfDropItemsFull ()) {
            return ReturnResult.CantHandleThis;
        }

        if (waitForDropItemsBucket.ContainsKey (index)) {
            return ReturnResult.Fail;
        }
            
        waitForDropItemsBucket.Add (index, information);

        DebugColor.Log (string.Format ("========AddDropItemToWaitingBucket=========|Item - {0}/ Amount - {1} / Chance - {2} / spawn on index {3}", information._type.ToString (), information._amounts,information._chance, index), Color.yellow);

        return ReturnResult.Success;
    }

    public bool IsBucketOfDropItemsFull ()
    {
        bool isFull = waitForDropItemsBucket.Count >= totalZombies - 1; // trừ đi 1 để check trễ 1 nhịp

        if (isFull) {
            Debug.LogError ("Waiting drop item bucket is full!");
        }

        return isFull;
    }

    #region EVENT
    void OnWaveRootSpawnEnemy (OnWaveRootSpawnEnemy eventParams)
    {
        GenerateItemDrop (eventParams);
    }

    private void GenerateItemDrop (OnWaveRootSpawnEnemy parameters)
    {
        if (IsBucketItemWaitForDropEmpty()) {
            return;
        }

        // nếu enemy thứ n bằng index item thứ n trong bucket waiting

        int totalZombieSpawned = parameters._totalZombieSpawned;

        if (!waitForDropItemsBucket.ContainsKey (totalZombieSpawned)) {
            return;
        }
            
        ItemDropInformation information = waitForDropItemsBucket [totalZombieSpawned];
        BaseEnemy enemy = parameters._enemy;

        AddDropItemToEnemy (enemy, information);

        // Cuối cùng remove index item khỏi waiting bucket
        waitForDropItemsBucket.Remove (totalZombieSpawned);
    }

    private bool IsBucketItemWaitForDropEmpty ()
    {
        return waitForDropItemsBucket.Count <= 0;
    }

    public void AddDropItemToEnemy (BaseEnemy enemy, ItemDropInformation information)
    {
        DroppingItemGenerator newItemDrop = enemy.gameObject.AddComponent<DroppingItemGenerator> ();
        newItemDrop.droppingPosibility = information._chance;// set giống nhau để thể hiện sự chính xác tránh sai số float < 1 
        newItemDrop.itemPrefabs = GetItemsDropPrefab (information._type);
        newItemDrop.itemValue = information._amounts;
    }

    public GameObject[] GetItemsDropPrefab (DROPPING_ITEM type)
    {
        List<GameObject> result = new List<GameObject> ();

        foreach (var item in itemPrefabs) {
            if (item.GetComponent<DroppingItem> () == true) {
                DroppingItem temp = item.GetComponent<DroppingItem> ();
                if (temp.droppingItem == type) {
                    result.Add (item);
                }
            }
        }

        return result.ToArray ();
    }

    void On_EnemyDead (OnEnemyDead eventParam)
    {
        BaseEnemy deadEnemy = eventParam.deadEnemy;

        if (deadEnemy.GetComponent<DroppingItemGenerator> () == true) {

            DroppingItemGenerator itemDrop = deadEnemy.GetComponent<DroppingItemGenerator> ();

            // Generate trên màn hình
            Vector3 dropPosition = Camera.main.WorldToViewportPoint (deadEnemy.transform.position);
            dropPosition.y = Mathf.Clamp (dropPosition.y, 0.1f, 0.9f);
            dropPosition = Camera.main.ViewportToWorldPoint (dropPosition);

            itemDrop.Generate (dropPosition);
        }
    }
        
    void OnDestroy ()
    {   
        RemoveAllListeners ();

        // The rules are kept for the whole run and listen again when their level is played again.
        if (_dropItemLogics != null) {
            foreach (var logic in _dropItemLogics) {
                EventManager.Instance.RemoveListeners (logic);
            }
        }
    }

    void OnReviveSuccess (OnReviveSuccess eventParam)
    {
        waitForDropItemsBucket.Clear ();
    }

    #endregion
}
