/*
 * Plays the Kraken boss animation state whose name matches the given enum value.
 */
using UnityEngine;

public class Boss04KrakenAnimator : BaseAnimatorController
{
    public void PlayAnimation(Boss04KrakenAnimatorStates type)
    {
        if (animator == null)
        {
            return;
        }

        animator.Play(type.ToString());
    }
}
