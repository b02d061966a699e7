/*
 * Runs one zombie wave as a small state machine with inactive, warning, spawning and checking
 * states. ActiveWave clears the tracked zombies and enters warning, which shows an optional
 * message and then switches to spawning. Spawning starts each subwave on its own delay, waits
 * until every subwave reports it has finished spawning, and then switches to checking. Checking
 * polls zombiesList, which spawns fill and OnEnemyDead events drain. Once the list is empty it
 * waits, returns to inactive and raises OnEndWave. Leaving spawning or checking stops every
 * coroutine on this component.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;

public class ZombieWave : AbstractFSMBehaviour
{
    [Header("Default attributes")]
    public string warningMessage;//Thông điệp.
    public float intervalWarning; //Thời gian hiển thị.
    [Reorderable]
    public DOTweenPath[] defaultPaths; //Danh sách đường đi mặc định cho subwave (Khi init zombie, giá trị này sẽ được assign cho tất cả subwaves).
    public float intervalDelayNextWave; //Là thời gian chờ đợi giữa từng wave.

    [Header("Subwaves")]
    [Reorderable]
    public SubWave[] subWaves; //Danh sách subwave

    public Action OnBeginWave;
    /// <summary>
    /// OnBeginSubWave is invoked at the start of each subwave's spawning; OnEndWave is invoked once
    /// the checking state finds no zombies left.
    /// </summary>
    public Action OnBeginSubWave;
    public Action OnEndWave;

    /// <summary>
    /// Holds the zombies spawned by this wave and still alive. The checking state ends the wave
    /// only when this list is empty.
    /// </summary>
    [HideInInspector] public List<BaseEnemy> zombiesList = new List<BaseEnemy>();

    private BaseState inactiveState;
    private BaseState spawningState;
    private BaseState checkingState;
    private BaseState warningState;
    /// <summary>
    /// Gold and the two multipliers are applied to every zombie spawned afterwards. The multipliers
    /// default to 1.
    /// </summary>
    private int goldPerZombie;
    private float zombieMultiHealth = 1.0f;
    private float zombieMultiDamage = 1.0f;

    public int GoldPerZombie
    {
        get
        {
            return goldPerZombie;
        }

        set
        {
            goldPerZombie = value;
        }
    }

    public float ZombieMultiHealth
    {
        get
        {
            return zombieMultiHealth;
        }

        set
        {
            zombieMultiHealth = value;
        }
    }

    public float ZombieMultiDamage
    {
        get
        {
            return zombieMultiDamage;
        }

        set
        {
            zombieMultiDamage = value;
        }
    }

    /// <summary>
    /// Adds up every subwave's delay, taking delayNextSubwayWhenIgnore when the ignore flag is set
    /// and intervalSubWave otherwise. For example, subwaves of 10 and of 8 with the ignore flag and
    /// a delay of 3 total 13.
    /// </summary>
    public float IntervalWave
    {
        get
        {
            float intervalWave = 0.0f;
            foreach (var item in subWaves)
            {
                if (item.IsIgnoreDelayToNextSubWave)
                {
                    intervalWave += item.delayNextSubwayWhenIgnore;
                }
                else intervalWave += item.intervalSubWave;
            }
            return intervalWave;
        }
    }

    /// <summary>
    /// Incremented once for each zombie that CreateZombie instantiates.
    /// </summary>
    public int WasBornZombiesCount { get; set; }

    /// <summary>
    /// Splits a subwave's zombie count over pathNumber paths, giving the first remainder paths one
    /// extra. For example, 7 zombies over 3 paths gives div 2 and mod 1, so index 0 gets 3 and
    /// indices 1 and 2 get 2. pathNumber must be nonzero, because integer division by zero throws.
    /// </summary>
    public int GetZombiesCountAtPath(SubWave subwave, int pathNumber, int pathIndex)
    {
        var number = subwave.zombieNumber.zombieNumber;
        var div = number / pathNumber;
        var mod = number % pathNumber;
        if (pathIndex >= mod)
        {
            return div;
        }
        return div + 1;
    }

    private void Awake()
    {
        // The listener added here is removed in OnDestroy, so dead enemies leave zombiesList for
        // as long as this object exists.
        EventManager.Instance.AddListener<OnEnemyDead>(On_EnemyDead);
    }
    private void On_EnemyDead(OnEnemyDead eventParam)
    {
        zombiesList.Remove(eventParam.deadEnemy);
    }

    public override void Start()
    {
        base.Start();
        // Every subwave is handed the same defaultPaths array through InitPaths once the base
        // start has run.
        InitSubwavePaths();
    }


    #region #Implement Overridde Method From Abstract FSM Behaviour

    /// <summary>
    /// Builds and registers the four states; inactive gets no enter or exit handlers. The machine
    /// then starts in inactive until ActiveWave is called.
    /// </summary>
    public override void InitStates()
    {
        base.InitStates();

        spawningState = new BaseState("spawning_state");
        checkingState = new BaseState("checking_state");
        inactiveState = new BaseState("inactive_state");
        warningState = new BaseState("warning_state");

        spawningState.OnEnterState = OnEnterSpawningState;
        spawningState.OnExitState = OnExitSpawningState;

        checkingState.OnEnterState = OnEnterCheckingState;
        checkingState.OnExitState = OnExitCheckingState;

        warningState.OnEnterState = OnEnterWarningState;
        warningState.OnExitState = OnExitWarningState;

        RegisterState(spawningState);
        RegisterState(checkingState);
        RegisterState(inactiveState);
        RegisterState(warningState);

        SwitchState(inactiveState);

    }

    private void OnExitWarningState()
    {

    }

    private void OnEnterWarningState()
    {
        StartCoroutine(ShowWarningMsg());
    }

    private IEnumerator ShowWarningMsg()
    {
        // An empty message skips the warning and goes straight to spawning.
        if (string.IsNullOrEmpty(warningMessage))
        {
            SwitchState(spawningState);
            yield break;
        }
        // ToLower makes the "final wave" match ignore case; only that text gets the Dangerous
        // style.
        if (warningMessage.ToLower().Equals("final wave"))
        {
            WarningMenu.Show(warningMessage, WarningType.Dangerous);
        }
        else WarningMenu.Show(warningMessage, WarningType.Normal);
        SoundManager.Instance.PlaySoundWarning();
        // WaitForSeconds uses scaled time, so pausing time also stretches the warning.
        yield return new WaitForSeconds(intervalWarning);
        WarningMenu.Hide();
        SwitchState(spawningState);
    }

    private void OnExitCheckingState()
    {
        // StopAllCoroutines stops every coroutine on this component, including the polling loop.
        StopAllCoroutines();
    }

    private IEnumerator CheckingActiveZombies()
    {
        while (true)
        {
            // Polled every 0.1 seconds. Once the list is empty, the wave waits
            // intervalDelayNextWave before going inactive and raising OnEndWave.
            if (zombiesList.Count == 0)
            {
                yield return new WaitForSeconds(intervalDelayNextWave);
                SwitchState(inactiveState);
                if (OnEndWave != null)
                    OnEndWave.Invoke();
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void OnEnterCheckingState()
    {
        StartCoroutine(CheckingActiveZombies());
    }

    private void OnExitSpawningState()
    {
        // Stopping all coroutines here also stops any subwave or single-zombie spawn coroutine
        // still pending on this component.
        StopAllCoroutines();
    }

    private void OnEnterSpawningState()
    {
        StartCoroutine(_CreateZombies());
    }
    void InitSubwavePaths()
    {
        foreach (var item in subWaves)
        {
            item.InitPaths = defaultPaths;
        }
    }
    public void ActiveWave()
    {

        // The list is emptied in place if it already exists, so a restarted wave does not count
        // zombies from an earlier run.
        if (zombiesList == null)
        {
            zombiesList = new List<BaseEnemy>();
        }
        else
            zombiesList.Clear();
        SwitchState(warningState);
    }

    public void StopWave()
    {
        SwitchState(inactiveState);
    }

    public void StopEnemies()
    {
        // Each tracked zombie is halted but stays in the list, so the checking state still waits
        // for it.
        foreach (var enemy in zombiesList)
        {
            enemy.Stop();
        }
    }

    public void KillZombies()
    {
        foreach (var enemy in zombiesList)
        {
            // Unity objects that were destroyed compare equal to null and are skipped. The list is
            // emptied afterwards so the checking state sees zero.
            if (enemy != null)
                enemy.Remove();
        }
        zombiesList.Clear();
    }

    /// <summary>
    /// Launches the subwaves one after another, then waits until all of them finish spawning before
    /// moving to checking. subWaves needs at least one entry, since index 0 is read before any
    /// length check. With three subwaves of intervals 5, 7 and 9, they start at 0, 5 and 12
    /// seconds. No wait follows the last one.
    /// </summary>
    IEnumerator _CreateZombies()
    {
        int count = 0;
        while (true)
        {
            var current = subWaves[count];
            // Each subwave spawns in its own coroutine, so a long subwave overlaps with the next
            // one instead of delaying it.
            StartCoroutine(CreateZombies(current));
            //begin subwave
            GlobalEventsTrigger.TriggerEventOnSubwaveChange(count, current);

            if (count == subWaves.Length - 1) break;//create zombie last subwave -> end

            if (!current.IsIgnoreDelayToNextSubWave)
            {
                yield return new WaitForSeconds(current.intervalSubWave);
            }
            else
            {
                yield return new WaitForSeconds(current.delayNextSubwayWhenIgnore);
            }

            //counter increase
            count++;

            if (count == subWaves.Length)
                break; //create zombie last subwave -> end
        }



        // Checked once per frame: the loop leaves only when every subwave's IsSpawningFinished is
        // true.
        while (true)
        {
            bool isSubwavesCompleted = true;
            foreach (var subWave in subWaves)
            {
                if (!subWave.IsSpawningFinished)
                {
                    isSubwavesCompleted = false;
                    break;
                }
            }
            if (!isSubwavesCompleted)
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
        }
        SwitchState(checkingState);
    }

    /// <summary>
    /// Hands the subwave's zombies out round-robin over its paths. After each full round it waits
    /// durationAZombieEveryPath plus intervalDelayZombieEveryPath, but the last round skips the
    /// interval. With 7 zombies on 3 paths, it launches 3, waits, launches 3, waits, then launches
    /// the 7th without waiting.
    /// </summary>
    IEnumerator CreateZombies(SubWave subWave)
    {
        // Cleared first so _CreateZombies keeps waiting on this subwave until the end of this
        // method.
        subWave.IsSpawningFinished = false;
        //EventChangeSubwave
        if (OnBeginSubWave != null)
        {
            OnBeginSubWave.Invoke();
        }

        var initPaths = subWave.initPaths;
        initPaths.Shuffle();
        var zombieNumber = subWave.zombieNumber;

        // A subwave with no paths counts as finished at once, so the wave can still move to
        // checking.
        if (initPaths.Length == 0)
        {
            subWave.IsSpawningFinished = true;
            yield break;
        }

        var prefab = zombieNumber.zombiePrefab;
        int number = zombieNumber.zombieNumber;

        int pathIndex = 0;
        for (int i = 0; i < number; i++)
        {
            StartCoroutine(CreateZombie(subWave, prefab, pathIndex));
            pathIndex++;
            if (pathIndex == initPaths.Length)
            {
                pathIndex = 0;
                var delayTime = subWave.intervalDelayZombieEveryPath;
                // When the count is a multiple of the path count, the final round waits only
                // durationAZombieEveryPath. The trailing wait below still follows.
                if (i == number - 1)
                    delayTime = 0;
                //Lặp lại
                yield return new WaitForSeconds(subWave.durationAZombieEveryPath + delayTime);
            }
        }

        // Each CreateZombie waits a random delay of at most durationAZombieEveryPath before
        // instantiating. Waiting at least that long after the last launch means every zombie of
        // this subwave exists before the finished flag is set.
        yield return new WaitForSeconds(subWave.durationAZombieEveryPath + subWave.intervalDelayZombieEveryPath);

        subWave.IsSpawningFinished = true;
    }

    //Create zombie each path.
    IEnumerator CreateZombie(SubWave subWave, GameObject prefab, int pathIndex)
    {
        var initPaths = subWave.initPaths;
        float intervalSpawning = subWave.durationAZombieEveryPath;
        // The random delay spreads the zombies of one round across the round's duration instead of
        // spawning them together.
        float spawnDelay = UnityEngine.Random.Range(0, intervalSpawning);

        yield return new WaitForSeconds(spawnDelay);
        // When the prefab carries ZombieMultiSkins, the prefab that GetRandomZombiePrefab returns
        // is instantiated instead.
        if (prefab.GetComponent<ZombieMultiSkins>())
        {
            prefab = prefab.GetComponent<ZombieMultiSkins>().GetRandomZombiePrefab();
        }
        // The zombie appears at its path's start position with the prefab's own rotation.
        var zombieObj = Instantiate(prefab, initPaths[pathIndex].transform.position,
            prefab.transform.rotation);
        if (!zombieObj.activeInHierarchy)
        {
            zombieObj.SetActive(true);
        }
        var zombie = zombieObj.GetComponent<BaseEnemy>();

        // The wave's gold and multipliers are applied before the spawn event is raised and the
        // zombie is activated.
        zombie.gold = GoldPerZombie;
        zombie.MultilpleHealth(zombieMultiHealth);
        zombie.MultilpleDamage(zombieMultiDamage);

        GlobalEventsTrigger.OnZombieSpawnTrigger(zombie);

        WasBornZombiesCount++;

        var enemyMover = zombie.GetComponent<WaypointsEnemyMover>();
        var zombieAligner = zombieObj.GetComponent<AlignZombies>();
        var pathDestinations = initPaths[pathIndex].GetComponent<PathDestinations>();

        // The route starts from the path's waypoints, which PathDestinations may extend and
        // AlignZombies may then adjust.
        var wps = initPaths[pathIndex].wps.ToArray();
        //extend waypoints destination
        if (pathDestinations != null)
        {
            wps = pathDestinations.GetExWaypoints(wps);
        }
        //align zombie
        if (zombieAligner != null)
        {
            var alignWps = zombieAligner.GetEndPointWps(wps);
            enemyMover.waypoints = new List<Vector3>(alignWps);
        }
        else
        {
            enemyMover.waypoints = new List<Vector3>(wps);
        }
        // The spawn position is put first, so the mover's route begins where the zombie stands.
        enemyMover.waypoints.Insert(0, initPaths[pathIndex].transform.position);
        zombie.ActiveEnemy();
        // The zombie is tracked only after activation; OnEnemyDead removes it again.
        zombiesList.Add(zombie);
    }

    #endregion #Implement Overridde Method From Abstract FSM Behaviour

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The three callbacks are cleared so nothing subscribed to them is invoked or kept
        // referenced after destruction.
        if (OnBeginWave != null)
        {
            OnBeginWave = null;
        }
        if (OnEndWave != null)
        {
            OnEndWave = null;
        }
        if (OnBeginSubWave != null)
        {
            OnBeginSubWave = null;
        }
        EventManager.Instance.RemoveListener<OnEnemyDead>(On_EnemyDead);
        StopAllCoroutines();
    }

    [EditorButton]
    public void AutoRefAllPaths()
    {
        List<DOTweenPath> paths = new List<DOTweenPath>();
        foreach (Transform item in this.gameObject.transform.parent.parent)
        {
            if (item.name == "Paths")
            {
                foreach (Transform t in item.transform)
                {
                    paths.Add(t.GetComponent<DOTweenPath>());
                }
            }
        }

        if (paths.Count <= 0)
        {
            Debug.LogWarning("Not have any paths");
            return;
        }

        this.defaultPaths = paths.ToArray();
    }
}
