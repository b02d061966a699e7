/*
 * A missile that, once told to start moving, turns toward a set angle and flies straight along its
 * up axis for a delay. Only then does it hand over to the base class's targeting move. Meanwhile a
 * start animation plays and chains into a looping one. A trail effect is spawned in Start and
 * attached to trailPosition so it follows the missile.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class BossDrAlienMissile : ProjectileMissileFlyToTarget
{
    [Header("BossDrAlienMissile")]
    [SpineAnimation]
    public string animationStart;
    [SpineAnimation]
    public string animationLoop;

    public GameObject trailEffect;
    public Transform trailPosition;


    [HideInInspector]
    public float angleRotate = 0f;
    public float delayLookAtTarget = 1f;

    private SkeletonAnimation missileAnimation;

    private void Awake()
    {
        missileAnimation = gameObject.GetComponent<SkeletonAnimation>();
    }

    public override void Start()
    {
        base.Start();

        CreateTrailEffect();
    }

    public override void StartMoving()
    {
        // The coroutine runs alongside the animation, and base.StartMoving is deferred until the
        // delay has ended.
        StartCoroutine(IE_DelayLookAtTarget());

        SpineAnimationUtilities.PlayAnimation(missileAnimation, animationStart, false, () =>
        {
            SpineAnimationUtilities.PlayAnimation(missileAnimation, animationLoop, true);
        });
    }

    private IEnumerator IE_DelayLookAtTarget()
    {
        // The rotation tween always lasts 1.5s, whatever delayLookAtTarget is, so with the default
        // 1s delay the tween may still be running when base.StartMoving is called.
        gameObject.transform.DORotate(new Vector3(0f, 0f, angleRotate), 1.5f);

        /// Keep flying forward until the look-at delay is over
        var endTime = Time.time + delayLookAtTarget;
        while (Time.time < endTime)
        {
            // transform.up is read every frame, so the path curves as the rotation tween turns the
            // missile.
            gameObject.transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
            yield return null;
        }

        base.StartMoving();
    }

    private void CreateTrailEffect()
    {
        if (trailEffect == null)
        {
            Debug.LogError("Trail Effect Prefab is null");
            return;
        }

        /// Handle Effect  
        GameObject effect = SpawnerManager.Instance.Instantiate(trailEffect, trailPosition.position, Quaternion.identity);
        // Expects the spawned trail prefab to carry an AttachComponent, which ties it to
        // trailPosition.
        effect.GetComponent<AttachComponent>().StartAttach(trailPosition);
    }
}
