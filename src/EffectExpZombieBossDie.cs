/*
 * Each time this boss-death explosion is enabled, it hides its extra particle objects, turns the
 * animator on, and reveals the particles once the first animation clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class EffectExpZombieBossDie : MonoBehaviour {
    public GameObject[] otherParticleEffects;
	private Animator animator;
	private float expDuration;
	private SpriteRenderer sprite;


	private void Awake()
	{
		animator = this.gameObject.GetComponent<Animator> ();
		// Read once in Awake from the controller's first clip, so the delay doesn't follow later
		// clip changes.
		expDuration = animator.runtimeAnimatorController.animationClips [0].averageDuration;
	}

	void OnEnable()
	{
        SetActiveParticleEffects(false);
		animator.enabled = true;
		StartCoroutine (ActiveOtherParticles());
	}

    private void SetActiveParticleEffects(bool enable)
    {
        for (int i=0;i< otherParticleEffects.Length;i++)
        {
            otherParticleEffects[i].SetActive(enable);
        }
    }

	IEnumerator ActiveOtherParticles()
	{
		yield return new WaitForSeconds (expDuration);
        SetActiveParticleEffects(true);
	}
}
