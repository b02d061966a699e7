/*
 * A homing missile that plays a one-shot Spine start animation and then a loop when it starts
 * moving. In Start it spawns a trail effect at trailPosition and attaches it to that transform.
 * Through AttachComponent the trail follows the missile and removes itself a delay after the
 * missile is gone or inactive.
 */
using UnityEngine;
using Spine.Unity;

public class BossIronManMissileSmall : ProjectileMissileFlyToTarget
{
    [Header("BossIronManMissileSmall")]
    [SpineAnimation]
    public string animationStart;

    [SpineAnimation]
    public string animationLoop;

    public GameObject trailEffect;
    public Transform trailPosition;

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
        base.StartMoving();

        SpineAnimationUtilities.PlayAnimation(missileAnimation, animationStart, false, () =>
        {
            SpineAnimationUtilities.PlayAnimation(missileAnimation, animationLoop, true);
        });

    }

    private void CreateTrailEffect()
    {
        if (trailEffect == null)
        {
            Debug.LogError("Trail Effect Prefab is null");
            return;
        }

        var effectGo = SpawnerManager.Instance.Instantiate(trailEffect, trailPosition.position, Quaternion.identity);
        // The trail prefab needs an AttachComponent; without one, GetComponent returns null here.
        effectGo.GetComponent<AttachComponent>().StartAttach(trailPosition);
    }
}
