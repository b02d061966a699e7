/*
 * Plays an Animator effect once and then hands the object back to SpawnerManager. Awake reads the
 * length of the first clip, and each enable starts a wait of that length before Hide is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDisableAnimator : MonoBehaviour
{
    protected Animator animator;
    protected float animatorDuration;

    protected void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
        // Needs an Animator with at least one clip; averageDuration is that clip's length in
        // seconds.
        animatorDuration = animator.runtimeAnimatorController.animationClips[0].averageDuration;
    }

    protected virtual void OnEnable()
    {
        StartCoroutine(Disable());
    }

    protected IEnumerator Disable()
    {
        yield return new WaitForSeconds(animatorDuration);

        Hide();
    }

    protected virtual void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
