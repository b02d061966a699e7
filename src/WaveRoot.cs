/*
 * Drives a level's zombie waves. Awake gathers the ZombieWave components and pushes per-zombie
 * gold and the health and damage multipliers into them, then subscribes to spawn and death events.
 * SpawnNextWave starts the wave at currentWaveIndex, and each finished wave calls OnEndWave to
 * advance. Without a boss, OnCompleted fires after the last wave. With a boss, the waves reshuffle
 * and repeat until a boss death schedules DelayLevelCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveRoot : MonoBehaviour
{
	public int levelId;
	public GameObject[] waves;
	public Vector2 totalGoldRange;
	[Header ("Environments")]
	public EnvironmentType environmentType;
	[ConditionalEnumHide ("environmentType", (int)EnvironmentType.Darkest, true)]
	public Color lightColor;
	[Header ("Zombie Gold Drop Config")]
	public bool IsUseConstantGold;
	[ConditionalHide ("IsUseConstantGold", true)]
	public int dropGoldAmountPerZombie;
	[Header ("Waves Setting")]
	public float zombieMultiHealth = 1;
	public float zombieMultiDamage = 1;
	public float delayCompletedWhenHasBoss = 5;

	int wasBornZombieCount;
	/// <summary>
	/// For totalZombies and minIntervalWaves, -1 means the value has not been computed yet.
	/// </summary>
	int totalZombies = -1;
	float minIntervalWaves = -1;
	List<BaseEnemy> activeZombies;
	List<ZombieWave> zombieWaves = new List<ZombieWave> ();
	int currentWaveIndex;
	ZombieWave currentWave;
	/// <summary>
	/// This stays true, so the first wave starts with no warning message and no warning delay.
	/// </summary>
	bool isIgnoreFirstWaveMessage = true;

    public float comboStarRequire = 0.7f;
    public List<BaseEnemy> ActiveZombies {
		get { return activeZombies; }
		set { activeZombies = value; }
	}

	public bool HasBoss {
		get {
			return transform.GetComponentInChildren<AbstractBossSpawner> () != null;
		}
	}

	public float WaveProgress {
		get {
			if (TotalZombies == 0) {
				return 0;
			}
			// Gives the share of the level's zombies spawned so far. For example, 30 spawned of
			// 120 gives 0.25. It returns 0 when the level has no zombies, which avoids dividing by
			// zero.
			return (float)wasBornZombieCount / (float)TotalZombies;
		}
	}

	public int CurrentWaveIndex {
		get {
			return currentWaveIndex;
		}
	}

	public System.Action OnCompleted;

	/// <summary>
	/// Sums every wave's IntervalWave on first read and caches the result. A sum of exactly -1
	/// would be recomputed on every read.
	/// </summary>
	public float MinIntervalWaves {
		get {
			if (minIntervalWaves != -1) {
				return minIntervalWaves;
			}
			float result = 0;
			foreach (var w in waves) {
				result += w.GetComponent<ZombieWave> ().IntervalWave;
			}
			minIntervalWaves = result;
			return result;
		}
	}

	public int TotalZombies {
		get {
			if (totalZombies != -1) {
				return totalZombies;
			}
			totalZombies = GetTotalZombieOfAllWaves ();
			return totalZombies;
		}
	}

	void Awake ()
	{
		// CacheZombiWaves must run first, because the gold and multiplier steps and the zombie
		// total all iterate zombieWaves.
		CacheZombiWaves ();
		SetGoldRewardPerZombie ();
		SetZombieMultiHealth ();
		activeZombies = new List<BaseEnemy> ();
		EventManager.Instance.AddListener<OnEnemyDead> (On_EnemyDead);
		EventManager.Instance.AddListener<EnemySpawn> (OnEnemySpawn);
		if (HasBoss) {
			currentWaveIndex = 0;
			ShuffleWaves ();
		}
	}

	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame ();
		if (!HasBoss) {
			Menu<GamePlayMenu>.Instance.SetEnabledWaveProgressBar (true);
		}
		if (EnvironmentManager.Instance != null) {
			if (environmentType == EnvironmentType.Darkest) {
				EnvironmentManager.Instance.LightingCameraColor = lightColor;
			}
			EnvironmentManager.Instance.EnableEnvironment (environmentType);
		}
	}

	void CacheZombiWaves ()
	{
		for (var i = 0; i < waves.Length; i++) {
			if (i == 0 && isIgnoreFirstWaveMessage) {
				var waveConfig = waves [i].GetComponent<ZombieWave> ();
				waveConfig.intervalWarning = 0;
				waveConfig.warningMessage = string.Empty;
			}
			zombieWaves.Add (waves [i].GetComponent<ZombieWave> ());
		}
	}

	void SetGoldRewardPerZombie ()
	{
		var calculatedGold = CalculatedGoldPerZombie ();
		for (var i = 0; i < zombieWaves.Count; i++) {
			zombieWaves [i].GoldPerZombie = calculatedGold;
		}
	}

	void SetZombieMultiHealth ()
	{
		for (var i = 0; i < zombieWaves.Count; i++) {
			zombieWaves [i].ZombieMultiHealth = zombieMultiHealth;
			zombieWaves [i].ZombieMultiDamage = zombieMultiDamage;
		}
	}

	int CalculatedGoldPerZombie ()
	{
		var total = GetTotalZombieOfAllWaves ();
		int totalGold = Mathf.RoundToInt (UnityEngine.Random.Range (totalGoldRange.x, totalGoldRange.y));
		// Rolls a random total inside totalGoldRange and splits it evenly. A roll of 150 over 40
		// zombies gives 3.75, which rounds to 4. IsUseConstantGold replaces this with the fixed
		// amount, and zero zombies gives 0.
		var goldPerZombie = IsUseConstantGold ? dropGoldAmountPerZombie : (total > 0 ? Mathf.RoundToInt ((float)totalGold / total) : 0);
		Debug.LogFormat ("TotalZombie: {0} - TotalGold: {1} - GoldPerZombie: {2}", total, totalGold, goldPerZombie);
		return goldPerZombie;
	}

	/// <summary>
	/// Gets the total zombie of all waves.
	/// </summary>
	/// <returns>The total zombie of all waves.</returns>
	public int GetTotalZombieOfAllWaves ()
	{
		var result = 0;
		for (var i = 0; i < zombieWaves.Count; i++) {
			for (var j = 0; j < zombieWaves [i].subWaves.Length; j++) {
				result += zombieWaves [i].subWaves [j].zombieNumber.zombieNumber;
			}
		}
		return result;
	}

	void On_EnemyDead (OnEnemyDead eventParam)
	{
        // Any boss death stops the current wave and clears its zombies. Completion is then checked
        // after delayCompletedWhenHasBoss seconds.
        if (eventParam.deadEnemy is IBoss) {
			if (currentWave != null) {
				currentWave.StopWave ();
				currentWave.KillZombies ();
			}
			Invoke ("DelayLevelCompleted", delayCompletedWhenHasBoss);
		}
	}

	public void ForceStopAndKillAllZombies ()
	{
		currentWave.StopWave ();
		currentWave.KillZombies ();
	}

	void DelayLevelCompleted ()
	{
		// A boss's summoned ally is a boss too: the level ends only when no boss is left on the field.
		if (OnCompleted == null || FindObjectOfType<AbstractBoss> () != null) {
			return;
		}
		OnCompleted ();
	}

	void OnEnemySpawn (EnemySpawn eventParam)
	{
		var enemy = eventParam.enemy;
		ActiveZombies.Add (enemy);
		wasBornZombieCount++;
		if (!HasBoss) {
			GlobalEventsTrigger.TriggerEventOnWaveChanged (WaveProgress, MinIntervalWaves);
			GlobalEventsTrigger.TriggerEventOnWaveRootSpawnEnemy (wasBornZombieCount, enemy);
		}
	}

	IEnumerator _OnRevivedPlayer (float intervalReviveEffect)
	{
		if (currentWave == null || currentWave.zombiesList == null) {
			// With no active wave, nothing is rewound and the progress bar is not replayed.
			yield break;
		} else {
			foreach (var zombie in currentWave.zombiesList) {
				zombie.Reverse (intervalReviveEffect);//the massive damage will reduce zombie life and problems will happend => add delay so that player can scape from probles.
			}
			yield return new WaitForSeconds (intervalReviveEffect);
			// Rewinds the overall count by the current wave's spawns before killing them, so
			// progress drops back and that wave counts from zero.
			wasBornZombieCount -= currentWave.WasBornZombiesCount;
			currentWave.WasBornZombiesCount = 0;
			currentWave.KillZombies ();
		}
		var waveProgressBar = FindObjectOfType<WaveProgressBar> ();
		if (waveProgressBar != null) {
			waveProgressBar.PlayAnim ();
		}
	}

	public void OnRevivedPlayer (float intervalReviveEffect)
	{
		StartCoroutine (_OnRevivedPlayer (intervalReviveEffect));
	}

	public void SpawnNextWave ()
	{
		if (zombieWaves.Count == 0) {
			Debug.Log ("This is the wave null");
			return;
		}
		// currentWaveIndex must be in range here. OnEndWave keeps it in range by wrapping or
		// finishing before it calls this.
		var wave = zombieWaves [currentWaveIndex].GetComponent<ZombieWave> ();
		// Assigning the callback instead of adding to it keeps exactly one OnEndWave callback,
		// even when a wave is replayed after a reshuffle.
		wave.OnEndWave = OnEndWave;
		wave.ActiveWave ();
		currentWave = wave;
	}

	public void StopSpawningWave ()
	{
		if (currentWave == null) {
			return;	
		}
		currentWave.StopWave ();
		currentWave.StopEnemies ();
	}

	void OnEndWave ()
	{
		currentWaveIndex++;
		if (currentWaveIndex >= zombieWaves.Count) {
			// Boss levels never finish from waves alone. The list is reshuffled and played again
			// until a boss dies.
			if (HasBoss) {
				currentWaveIndex = 0;
				ShuffleWaves ();
				SpawnNextWave ();
			} else {
				if (OnCompleted == null) {
					return;
				}
				OnCompleted ();
			}
		} else {
			SpawnNextWave ();
		}
	}

	void ShuffleWaves ()
	{
		if (zombieWaves.Count <= 0) {
			return;
		}
		ZombieWave lastWave = zombieWaves [zombieWaves.Count - 1];
		zombieWaves.Remove (lastWave);
		zombieWaves.Shuffle ();
		// Holds the last wave out of the shuffle and reinserts it mid-list. With 5 waves, 4 are
		// shuffled and it returns at index 2, because the integer division happens before
		// CeilToInt.
		var index = Mathf.CeilToInt (zombieWaves.Count / 2);
		zombieWaves.Insert (index, lastWave);
	}

	void OnDestroy ()
	{
		// Cancels a pending DelayLevelCompleted and removes the listeners added in Awake.
		CancelInvoke ();
		EventManager.Instance.RemoveListener<OnEnemyDead> (On_EnemyDead);
		EventManager.Instance.RemoveListener<EnemySpawn> (OnEnemySpawn);
	}

    public int GetTotalZombieBorned ()
    {
        return wasBornZombieCount;
    }
}
