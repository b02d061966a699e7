/*
 * Shared upgrade logic for a Unity component: it tracks the current level and unlock flag and
 * persists both through PlayerPrefsManager under keys that a subclass supplies. Per-level stats
 * come from the abstract GetInfor. Start sets the keys before loading. Upgrade raises the level,
 * saves it and announces the new stats, and Unlock stores the unlock flag.
 */
#region Using Declarations

using UnityEngine;
using UnityEngine.SceneManagement;

#endregion

public abstract class BaseUpgrader<T> : MonoBehaviour, IUnlockable where T : BaseInfor {
	public string title;
	public bool isUnlock = false;
	protected string levelKey;
	protected string unlocKey;

	[HideInInspector]
	public int currentLevel;

	/// <summary>
	/// Must assign levelKey and unlocKey; Start calls it before Load reads them.
	/// </summary>
	protected abstract void InitKeys ();

	public abstract T GetInfor (int level);

	#region Others

	#region Cost

	[Header("Cost")]
	public OpCoin baseCost = new OpCoin();

	public float multiplierCostForGold = 1;

	public float multiplierCostForRuby = 1;

	#endregion

	#region Unlock

	[Header("Unlock")]
	public OpCoin costToUnlock = new OpCoin();
	#endregion

	#region Level

	[Header("Level")]
	public int maxLevel = 6;

	#endregion

	#endregion

	/// <summary>
	/// Copies only the shared fields; the item and weapon upgraders override it without calling it.
	/// </summary>
	protected virtual T GetUpgradeInfor (T t, int level) {
		if (level < 0) {
			return default(T);
		}
		t.isUnlock = this.isUnlock;
		t.maxLevel = this.maxLevel;
		t.costToUnlock = this.costToUnlock;
		t.level = level;
		t.title = this.title;
		return t;
	}

	public virtual T GetCurrentInfor () {
		return this.GetInfor (this.currentLevel);
	}

	protected virtual void Start () {
		this.InitKeys ();
		this.Load ();
	}

	public virtual void Save () {
		PlayerPrefsManager.SetInt (levelKey, this.currentLevel);
	}

	public virtual void Load () {
		// A missing key loads as level 0 and locked, since the unlock flag counts only a stored 1.
		this.currentLevel = PlayerPrefsManager.GetInt (levelKey, 0);
		this.isUnlock = PlayerPrefsManager.GetInt (unlocKey, 0) == 1;
	}

	public virtual void SaveUnlockState () {
		PlayerPrefsManager.SetInt (unlocKey, this.isUnlock ? 1 : 0);
	}

	public virtual void Upgrade () {
		if (!this.isUnlock) {
			Debug.LogWarning ("this weapon is locking");
			return;
		} else {
			// The level is raised before the bound check, so at maxLevel it is set back and the
			// call returns without saving or raising the success event.
			this.currentLevel++;
			if (this.currentLevel <= this.maxLevel) {
				this.Save ();
			} else {
				this.currentLevel = this.maxLevel;
				Debug.LogWarning ("can't upgrade more");
				return;
			}

			GlobalEventsTrigger.TriggerEventOnUpgradeSuccess (this.currentLevel, this.GetCurrentInfor ());
		}
	}

	public virtual bool CanUpgrade () {
		return this.currentLevel < this.maxLevel;
	}

	public virtual void Unlock () {
		this.isUnlock = true;
		this.SaveUnlockState ();
	}

    /// <summary>
    /// Compounds rate over level steps: base 100, rate 0.1, level 2 gives 121; level 0 or below
    /// returns the base unchanged.
    /// </summary>
    public float GetUpgradeValueByRate(float baseValue, float rate, int level)
    {
        float result = baseValue;
        for (int i = 1; i <= level; i++)
        {
            result = (1 + rate) * result;
        }
        return result;
    }

}
