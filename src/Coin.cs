/*
 * On each enable, plays the coin's drop-and-spin animation, then switches to the fade-out state
 * after intervalDroppingRotating seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    // Dropping and rotating time coin ready on spawned
    public float intervalDroppingRotating;

    // Falling time before coin destroy
    public float intervalFading;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    { 
        StartCoroutine(DoAnim());
    }

    private IEnumerator DoAnim()
    {
        animator.Play("coin_anim_00");
        yield return new WaitForSeconds(intervalDroppingRotating);
        // A transition time of zero makes the cross-fade an immediate switch.
        animator.CrossFade("coin_anim_fadeout", 0);
    }

    private void OnDisable()
    {
        animator.StopPlayback();
    }
}
