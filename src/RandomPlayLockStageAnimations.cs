/*
 * At each random interval, calls PlayRandomIdle on one randomly chosen lock animation if its
 * GameObject is active.
 */
using UnityEngine;

public class RandomPlayLockStageAnimations : RandomDoSomeThing
{
    [Header("RandomPlaySpineGraphicAnimation")]
    public StageLockAnimation[] lockAnimations;

    protected override void DoStuff()
    {
        int indexRandom = Random.Range(0, lockAnimations.Length);
        if (lockAnimations[indexRandom].gameObject.activeSelf == false)
            return;

        lockAnimations[indexRandom].PlayRandomIdle();
    }
}
