/*
 * Plays the animator state named after the enum value and does nothing without an animator.
 */
using UnityEngine;

public class BossBloodDevilAnimator : BaseAnimatorController
{
    public void PlayAnimation(BossBloodDevilAnimatorStates type)
    {
        if (animator == null)
        {
            return;
        }

        animator.Play(type.ToString());
    }
}
