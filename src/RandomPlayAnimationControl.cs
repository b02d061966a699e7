/*
 * Plays animationName from the start on one randomly chosen animator, after a random delay within
 * intervalRange that is picked again after each play.
 */
using Spine.Unity;
using UnityEngine;

public class RandomPlayAnimationControl : MonoBehaviour
{
    public Animator[] animators;
    public Vector2 intervalRange;
    public string animationName;

    float timeElapsed = 0f;
    float interval = 0f;

    void Start()
    {
        CalculateInterval();
    }

    void Update()
    {
        PlayingEffect();

        timeElapsed += Time.deltaTime;
    }

    void PlayingEffect()
    {
        if (timeElapsed <= interval)
            return;

        CalculateInterval();
        timeElapsed = 0;
        StartEffect();

    }

    private void CalculateInterval()
    {
        interval = Random.Range(intervalRange.x, intervalRange.y);
    }

    private void StartEffect()
    {
        // The integer Random.Range excludes its upper bound, so the index always lies inside a
        // non-empty array.
        int indexRandom = Random.Range(0, animators.Length);
        // An inactive pick simply skips this round; no other animator is tried.
        if (animators[indexRandom].gameObject.activeSelf == false)
            return;

        animators[indexRandom].Play(animationName, -1, 0);
    }
}
