/*
 * A chain grenade. When its mover finishes, the grenade makes its skeleton transparent and runs a
 * timed series of blasts. The first is at the landing point. Then mirrored pairs go off to the
 * left and right along x at growing distances, half a second apart. Each blast is a circle overlap
 * with the base radius, followed by HandleHits, an explosion effect and a sound, and the grenade
 * destroys itself after the last pair.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

public class GrenadeChain : BaseGrenade
{
    [Header("Spine Animations")]
    public SkeletonAnimation animationSpine;

    [Header("GrenadeChain")]
    public int ChainTotalExp = 2;
    public float DistancePerExp = 2f;

    protected override void Awake()
    {
        base.Awake();

        grenadeType = ITEM_TYPE.CHAIN_GRENADE;
    }

    protected override void Move()
    {
        // The callback is assigned before Move so that the landing starts the chain.
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition)
    {
        DoChainExplosion();
    }

    protected virtual void DoChainExplosion()
    {
        // previous grenade will become transparent
        animationSpine.skeleton.SetColor(new Color(0, 0, 0, 0));

        StartCoroutine(IE_DoChainExp());
    }

    private IEnumerator IE_DoChainExp()
    {
        // The position is captured once, so every blast is centred on the landing point.
        Vector2 grenadePosition = transform.position;

        // Explosion on grenade position
        DoExplosive(grenadePosition);
        yield return new WaitForSeconds(0.5f);

        // Do explosive on other side
        for (int i = 1; i <= ChainTotalExp; i++)
        {
            // DoExplosive on right positin
            Vector2 position = grenadePosition;
            // With ChainTotalExp 2 and DistancePerExp 2, the blasts come at x offsets 0 (at 0s),
            // ±2 (0.5s) and ±4 (1.0s), and Hide runs at 1.5s. With ChainTotalExp 0, only the
            // centre blast occurs.
            position.x += i * DistancePerExp;
            DoExplosive(position);

            // DoExplosive on left positin
            position = grenadePosition;
            position.x -= i * DistancePerExp;
            DoExplosive(position);

            yield return new WaitForSeconds(0.5f);
        }

        Hide();
    }

    protected virtual void DoExplosive(Vector2 position)
    {
        // A zero-distance cast works as an overlap test of the given radius around each point.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(position, radius, Vector2.zero, 0f, layerMaskCollider.value);
        if (hits.Length > 0)
        {
            HandleHits(hits);
        }

        SpawnExp(position);
        PlaySoundExp();
    }

    protected virtual void SpawnExp(Vector2 position)
    {
        GameObject gObj = SpawnerManager.Instance.Instantiate(expPrefab);
        gObj.transform.position = position;
    }

    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
