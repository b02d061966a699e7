/*
 * Extension methods for SkeletonAnimation. PlayAnimation resets the time scale to 1 and replaces
 * whatever plays on track 0 with the named animation. The flip helpers set the skeleton's X or Y
 * flip.
 */
using UnityEngine;
using Spine.Unity;
using System;

public static class SpineAnimationUtilities
{
    public static void PlayAnimation(this SkeletonAnimation spineAnimation, string animationName, bool loop = false, Action onComplete = null)
    {
        SetAnimationTimeScale(spineAnimation, 1.0f);
        // Spine raises Complete at the end of each loop, so for looping animations onComplete runs
        // on every cycle.
        spineAnimation.AnimationState.SetAnimation(0, animationName, loop).Complete += (trackEntry) => {
            if (onComplete != null)
            {
                onComplete();
            }
        };
    }

    public static void SetAnimationTimeScale(this SkeletonAnimation spineAnimation, float timeScale)
    {
        spineAnimation.timeScale = timeScale;
    }

    public static void FlipXAnimation(this SkeletonAnimation spineAnimation, bool flip)
    {
        spineAnimation.skeleton.FlipX = flip;
    }

    public static void FlipYAnimation(this SkeletonAnimation spineAnimation, bool flip)
    {
        spineAnimation.skeleton.FlipY = flip;
    }
}
