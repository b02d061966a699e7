/*
 * Plays the state named after the enum value at the given speed, which stays set for later
 * animations.
 */
using UnityEngine;

public class BossHulkMilitaryAnimator : BaseAnimatorController
{
    public void PlayAnimation(BossHulkMilitaryAnimatorStates type, float speed = 1f)
    {
        if (animator == null)
        {
            return;
        }
        animator.speed = speed;
        animator.Play(type.ToString());
    }
}
