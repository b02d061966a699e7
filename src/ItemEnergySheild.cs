/*
 * One-shot emergency shield granted by the ENERGY_SHEILD equipment bonus. Shortly after start, the
 * object turns itself off if no equipped bonus has that type; otherwise it listens for shield
 * changes. Once Enable is set and the player's shield reaches zero or below, it fires once: it
 * hides the shield animation, makes the player invulnerable for three seconds and deals explosion
 * damage and knockback around itself.
 */
using System.Collections;
using UnityEngine;

public class ItemEnergySheild : InstanceManager<ItemEnergySheild>
{
    [Header("Options")]
    public bool Enable;
    [Header("Refs")]
    public GameObject energySheildAnimation;
    [Header("Explosion")]
    public LayerMask layerMaskCollider;
    public CircleCollider2D expCollider;
    public GameObject expPrefab;
    public AudioClipExtend soundEplosion;
    /// <summary>
    /// Set on the first trigger and never cleared here, so the shield fires only once per instance.
    /// </summary>
    bool IsActived = false;
    /// <summary>
    /// Health threshold used by OnPlayerHealthChange; health at or below this value triggers the
    /// shield.
    /// </summary>
    public float healthPointToActive = 20;
    public float explosionDamage = 3000;

    IEnumerator Start()
    {
        // The bonus check runs after a 0.1-second realtime wait instead of on the first frame.
        yield return new WaitForSecondsRealtime(0.1f);
        if (IsEnergySheildEnable() == false)
        {
            // The listener is added only when the bonus is present, so an object without the bonus
            // never reacts.
            gameObject.SetActive(false);
            yield break;
        }

        EventManager.Instance.AddListener<OnPlayerShieldChange>(OnPlayerShieldChange);
    }

    bool IsEnergySheildEnable()
    {
        var bonusAttributeInfors = SingletonBehaviour<PlayerEquipmentContainer>.Instance.bonusAttributeInfors;
        if (bonusAttributeInfors != null && bonusAttributeInfors.Length > 0 )
        {
            foreach (var bonusInfor in bonusAttributeInfors)
            {
                // Null entries are skipped; the first bonus with the ENERGY_SHEILD type is enough.
                if(bonusInfor != null && bonusInfor.uniqueType == POWER_UP_UNIQUE.ENERGY_SHEILD)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void EnableSheild()
    {
        Enable = true;
    }

    void OnPlayerShieldChange(OnPlayerShieldChange param)
    {
        // Enable must be true, set in the inspector or by EnableSheild, before a shield change can
        // trigger anything.
        if (Enable == false)
            return;
        if (IsActived)
            return;
        if (param.currentShield <= 0)
        {
            ActiveSheild();
        }
    }

    void OnPlayerHealthChange(OnPlayerHealthChange param)
    {
        if (Enable == false)
            return;
        if (IsActived)
            return;
        // Example: with the default 20, health 20 triggers the shield and health 21 returns.
        if (param.currentHealth > healthPointToActive)
            return;
        ActiveSheild();
    }

    void ActiveSheild()
    {
        IsActived = true;
        SetActiveSheildAnimation(false);
        StartCoroutine(IEEnableTemperatorGodMode());
        DoExplosive();
    }

    IEnumerator IEEnableTemperatorGodMode()
    {
        Finder.Instance.playerController.SetActiveGodMod(true);
        // WaitForSeconds uses scaled time, so the three seconds of god mode stretch or pause with
        // Time.timeScale.
        yield return new WaitForSeconds(3);
        Finder.Instance.playerController.SetActiveGodMod(false);

    }

    void SetActiveSheildAnimation(bool enable)
    {
        energySheildAnimation.SetActive(enable);
    }

    protected virtual void DoExplosive()
    {
        // Radius is the collider's half-width, so an oval collider is treated as a circle of its
        // horizontal extent.
        Vector2 pos = expCollider.bounds.center;
        float radius = expCollider.bounds.extents.x;
        // A zero direction and zero distance make this cast an overlap test at pos, limited to
        // layerMaskCollider.
        var rayHits = Physics2D.CircleCastAll(pos, radius, Vector2.zero, 0, layerMaskCollider.value);
        if (rayHits.Length > 0)
        {
            HandleHits(rayHits);
        }
        SpawnExp();
        PlaySoundExp();
    }

    protected virtual void HandleHits(RaycastHit2D[] hits)
    {
        var extraData = new DamageExtraInfomation
        {
            damageByWeapon = DamageableWeapon.Grenade,
            damageByType = DamagedByType.Explosion
        };
        CommonHelper.Instance.DoDamageRaycastHits(hits, explosionDamage, extraData);
        // Each hit gets 0.5 knockback, directed relative to this object's transform.
        CommonHelper.Instance.DoKnockBackRaycastHits(hits, 0.5f, this.gameObject.transform);
    }

    protected virtual void SpawnExp()
    {
        GameObject exp = SpawnerManager.Instance.Instantiate(expPrefab);
        exp.transform.position = this.gameObject.transform.position;
        // The explosion is spawned at this object's position at triple scale, whether or not
        // anything was hit.
        exp.transform.localScale = new Vector3(3, 3, 3);
    }
    protected virtual void PlaySoundExp()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundEplosion.clip, soundEplosion.volumeScale);
    }
}
