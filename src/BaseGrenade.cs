/*
 * A thrown item. The player controller spawns a copy of the equipped item, points its mover at the
 * touched position and calls Active; each grenade decides in Move what happens when the mover
 * lands. The default landing is DoExplosive: hit everything in the radius, spawn the explosion,
 * play its sound and hide. delay is how long the item slot needs to charge again.
 */
using UnityEngine;

[RequireComponent(typeof(NormalGrenadeMover))]
public class BaseGrenade : MonoBehaviour
{
    [Header("Informations")]
    public string title;
    public ITEM_TYPE grenadeType;
    public DisplaySprites displaySprites;

    [Header("Base Attributes")]
    public float damage;
    public float radius;
    public float delay;
    public float affectDuration;
    public float affectRate;
    public DamageableWeapon damageWeaponType = DamageableWeapon.Grenade;

    [Header("Collider Check")]
    public Vector2 colliderOffset;
    public LayerMask layerMaskCollider;

    [Header("Explosion")]
    public GameObject expPrefab;
    public AudioClipExtend soundExp;

    protected NormalGrenadeMover mover;

    protected virtual void Awake()
    {
        mover = GetComponent<NormalGrenadeMover>();
    }

    public virtual void Active()
    {
        Move();
    }

    protected virtual void Move()
    {
        mover.OnCompleteMoving = (endPosition) => DoExplosive();
        mover.Move();
    }

    protected virtual void DoExplosive()
    {
        Vector2 origin = (Vector2)gameObject.transform.position + colliderOffset;
        RaycastHit2D[] hits = Physics2D.CircleCastAll(origin, radius, Vector2.zero, 0f, layerMaskCollider.value);
        if (hits.Length > 0)
        {
            HandleHits(hits);
        }

        SpawnExp();
        PlaySoundExp();
        Hide();
    }

    protected virtual void HandleHits(RaycastHit2D[] hits)
    {
        DamageExtraInfomation damageInfo = new DamageExtraInfomation()
        {
            damageByWeapon = damageWeaponType,
            damageByType = DamagedByType.Explosion,
        };
        CommonHelper.Instance.DoDamageRaycastHits(hits, damage, damageInfo);
    }

    protected virtual void SpawnExp()
    {
        if (expPrefab == null)
        {
            return;
        }
        GameObject exp = SpawnerManager.Instance.Instantiate(expPrefab);
        exp.transform.position = gameObject.transform.position;
    }

    protected virtual void PlaySoundExp()
    {
        if (soundExp == null || soundExp.clip == null)
        {
            return;
        }
        SingletonBehaviour<SoundManager>.Instance.PlaySound(soundExp.clip, soundExp.volumeScale);
    }

    protected virtual void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
