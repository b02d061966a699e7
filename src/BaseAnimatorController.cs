/*
 * Caches the Animator on the same GameObject in Awake for subclasses to drive.
 */
using UnityEngine;

public class BaseAnimatorController : MonoBehaviour
{
    protected Animator animator;

    protected virtual void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
    }
}
