/*
 * Plays a boss animation state named by the enum, restarted from its beginning, at an adjustable
 * playback speed.
 */
using UnityEngine;

public class BossTrumpAnimator : BaseAnimatorController
{
    public void PlayAnimation(BossTrumpAnimatorStates type, float speed = 1f)
    {
        if (animator == null)
        {
            return;
        }
        animator.speed = speed;
        animator.Play(type.ToString(), -1, 0);
    }
}
