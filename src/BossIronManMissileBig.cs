/*
 * A straight-flying projectile that plays a Spine start animation once when it starts moving, then
 * switches to a looping animation. The SkeletonAnimation is stored in Awake, so it is ready before
 * StartMoving uses it.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class BossIronManMissileBig : ProjectileStraightToTarget
{
    [Header("BossIronManMissileBig")]
    [SpineAnimation]
    public string animationStart;

    [SpineAnimation]
    public string animationLoop;

    private SkeletonAnimation missileAnimation;

    private void Awake()
    {
        missileAnimation = gameObject.GetComponent<SkeletonAnimation>();
    }

    public override void StartMoving()
    {
        base.StartMoving();

        SpineAnimationUtilities.PlayAnimation(missileAnimation, animationStart, false, () =>
        {
            SpineAnimationUtilities.PlayAnimation(missileAnimation, animationLoop, true);
        });

    }
}
