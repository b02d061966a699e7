/*
 * At each random interval, plays animationName once on a randomly chosen active SkeletonGraphic.
 */
using Spine.Unity;
using UnityEngine;

public class RandomPlaySpineGraphicAnimation : RandomDoSomeThing
{
    [Header("RandomPlaySpineGraphicAnimation")]
    public SkeletonGraphic[] animators;
    public string animationName;

    protected override void DoStuff()
    {
        int indexRandom = Random.Range(0, animators.Length);
        if (animators[indexRandom].gameObject.activeSelf == false)
            return;

        // Runs on track 1 with looping off.
        animators[indexRandom].AnimationState.SetAnimation(1, animationName, false);
    }
}
