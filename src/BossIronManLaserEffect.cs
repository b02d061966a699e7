/*
 * Plays a Spine intro animation on a laser effect each time the object is enabled, then switches
 * to a looping animation once the intro finishes.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BossIronManLaserEffect : MonoBehaviour
{
    public SkeletonAnimation spineAnimation;

    [Spine.Unity.SpineAnimation]
    public string animationStart;

    [Spine.Unity.SpineAnimation]
    public string animationLoop;

    private void OnEnable()
    {
        StartCoroutine(IE_PlayAnimation());
    }

    private IEnumerator IE_PlayAnimation()
    {
        // The intro starts a quarter second after enabling; disabling the object during that wait
        // stops the coroutine, so no animation plays.
        yield return new WaitForSeconds(0.25f);
        SpineAnimationUtilities.PlayAnimation(spineAnimation, animationStart, false, () =>
        {
            SpineAnimationUtilities.PlayAnimation(spineAnimation, animationLoop, true);
        });
    }
}
