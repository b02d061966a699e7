/*
 * A gun the player holds. While the trigger is held (Active) it fires every fireRate seconds from
 * the loaded clip; an empty clip starts a reload that moves rounds from the backpack (currentAmmo)
 * into the clip after the reloading time. The upgrader fills the attributes, and every bullet
 * copies its damage settings from here. Ammo changes and reloads are raised as events for the HUD
 * and the drop logic.
 */
using System.Collections;
using UnityEngine;

public class BaseWeapon : AbstractFSMBehaviour
{
    [Header("Informations")]
    public string title;
    public WEAPON_TYPE type;
    public DisplaySprites displaySprites;

    [Header("Base Attributes")]
    public float damage;
    /// <summary>
    /// Seconds between two shots.
    /// </summary>
    public float fireRate;
    public float speedBullet;
    public int shootThroughMax = 1;
    public DamageableWeapon damageWeaponType;
    public DamagedByType damageType;
    public LayerMask layerMaskCollider;

    [Header("Critical shoots")]
    public float criticalMulti;
    public float criticalChance;

    [Header("Ammo")]
    /// <summary>
    /// Clips in the backpack at the start of a level.
    /// </summary>
    public int maxClip;
    /// <summary>
    /// Rounds one clip holds.
    /// </summary>
    public int ammoInClip;
    public float intervalReloading = 1f;

    [Header("References")]
    public GameObject bulletPrefab;
    public GameObject muzzlePrefab;
    public Transform[] firePositions;

    [Header("Sounds")]
    public AudioClip soundShoot;
    public float volumeScale = 1f;

    protected BaseState stateActive;
    protected Animator animator;
    /// <summary>
    /// Rounds left in the backpack, not counting the loaded clip.
    /// </summary>
    protected int currentAmmo;

    private BaseState stateDeActive;
    private BaseState stateReloading;
    private int currentAmmoInClip;
    private float nextFireTime;

    public bool IsActive
    {
        get { return currentState == stateActive; }
    }

    public int CurrentAmmoInClip
    {
        get { return currentAmmoInClip; }
    }

    /// <summary>
    /// Clips left in the backpack; a part clip counts as one.
    /// </summary>
    public int RestClip
    {
        get { return Mathf.CeilToInt((float)currentAmmo / ammoInClip); }
    }

    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public override void InitStates()
    {
        base.InitStates();
        stateActive = new BaseState("weapon_active_state");
        stateDeActive = new BaseState("weapon_deactive_state");
        stateReloading = new BaseState("weapon_reloading_state");

        stateActive.OnDuringState = HandleOnDuringActiveState;
        stateReloading.OnEnterState = HandleOnEnterReloadingState;

        RegisterState(stateActive);
        RegisterState(stateDeActive);
        RegisterState(stateReloading);

        SwitchState(stateDeActive);
    }

    #region Trigger
    public void Active()
    {
        if (currentState == stateReloading)
        {
            return;
        }

        if (currentAmmoInClip <= 0)
        {
            StartReloading();
            return;
        }

        SwitchState(stateActive);
    }

    public virtual void DeActive()
    {
        // A reload keeps running while the gun is out; a disabled gun has lost its coroutine, so it
        // leaves the reload and CheckAmmo reloads the clip when the gun comes back.
        if (currentState == stateReloading && gameObject.activeInHierarchy)
        {
            return;
        }

        SwitchState(stateDeActive);
    }

    private void HandleOnDuringActiveState()
    {
        if (Time.time < nextFireTime)
        {
            return;
        }

        if (currentAmmoInClip <= 0)
        {
            StartReloading();
            return;
        }

        nextFireTime = Time.time + fireRate;
        Handle_Firing();
    }

    protected virtual void Handle_Firing()
    {
        currentAmmoInClip--;

        PlaySoundShoot();
        PlayShootingAnimation();
        SpawnMuzzleFlash();

        EventManager.Instance.TriggerEvent(new OnWeaponAttack());
        TriggerAmmoChanged();
    }
    #endregion

    #region Reloading
    public void ForceReload()
    {
        if (currentState == stateReloading || currentAmmoInClip >= ammoInClip)
        {
            return;
        }

        StartReloading();
    }

    private void StartReloading()
    {
        if (currentAmmo <= 0)
        {
            SwitchState(stateDeActive);
            return;
        }

        SwitchState(stateReloading);
    }

    private void HandleOnEnterReloadingState()
    {
        StartCoroutine(DoReloading());
    }

    private IEnumerator DoReloading()
    {
        yield return StartCoroutine(Reload());

        EventManager.Instance.TriggerEvent(new Event_WeaponReloaded { weapon = this });
        TriggerAmmoChanged();

        SwitchState(stateDeActive);
    }

    protected virtual IEnumerator Reload()
    {
        // The fast reloading power up cuts the reloading time by its saved percent.
        yield return new WaitForSeconds(intervalReloading * (1f - PlayerPrefsManager.GetFastReloadingValue()));

        int reloadAmmo = Mathf.Min(ammoInClip - currentAmmoInClip, currentAmmo);
        currentAmmo -= reloadAmmo;
        currentAmmoInClip += reloadAmmo;
    }

    /// <summary>
    /// Called when the gun is taken out: reloads an empty clip and shows the gun's ammo.
    /// </summary>
    public void CheckAmmo()
    {
        if (currentAmmoInClip <= 0)
        {
            StartReloading();
        }

        TriggerAmmoChanged();
    }
    #endregion

    #region Ammo
    public void ReCalculateCurrentAmmo()
    {
        currentAmmo = maxClip * ammoInClip;
    }

    public void SetAmmoFirstTime()
    {
        ReCalculateCurrentAmmo();
        currentAmmoInClip = ammoInClip;
        TriggerAmmoChanged();
    }

    public void AddBonusAmmoClip(int bonusClip)
    {
        currentAmmo += bonusClip * ammoInClip;
        TriggerAmmoChanged();
    }

    public void AddBonusAmmoInClip(int bonusAmmo)
    {
        currentAmmo += bonusAmmo;
        TriggerAmmoChanged();
    }

    /// <summary>
    /// Gives back a percent of the starting clips, at least one.
    /// </summary>
    public void AddReviveAmmoByPercent(float percent)
    {
        AddBonusAmmoClip(Mathf.Max((int)(maxClip * percent), 1));
    }

    private void TriggerAmmoChanged()
    {
        EventManager.Instance.TriggerEvent(new Event_WeaponChangedAmmo { weapon = this });
    }
    #endregion

    #region Effects
    protected virtual void PlaySoundShoot()
    {
        if (soundShoot == null)
        {
            return;
        }
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundShoot, volumeScale);
    }

    protected virtual void PlayShootingAnimation()
    {
        if (animator == null)
        {
            return;
        }
        animator.Play("Shoot", -1, 0);
    }

    protected void StopShootingAnimation()
    {
        if (animator == null)
        {
            return;
        }
        animator.enabled = false;
    }

    public void ResetAnimator()
    {
        if (animator == null)
        {
            return;
        }
        animator.Rebind();
    }

    protected virtual void SpawnMuzzleFlash()
    {
        if (muzzlePrefab == null)
        {
            return;
        }
        Transform firePosition = firePositions[0];
        GameObject muzzleFlash = SpawnerManager.Instance.Instantiate(muzzlePrefab, gameObject.transform, Vector2.zero);
        muzzleFlash.transform.localScale = muzzlePrefab.transform.localScale;
        muzzleFlash.transform.position = firePosition.position;
        muzzleFlash.transform.rotation = firePosition.rotation;
    }
    #endregion
}
