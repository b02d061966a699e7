/*
 * Base timer for random idle actions. Start picks an interval within intervalRange. Update calls
 * DoStuff once the elapsed time passes that interval, then picks a new interval and resets the
 * clock. Subclasses override DoStuff.
 */
using Spine.Unity;
using UnityEngine;

public class RandomDoSomeThing : MonoBehaviour
{
    [Header("Default configs")]
    public Vector2 intervalRange;

    protected float timeElapsed = 0f;
    protected float interval = 0f;

    protected void Start()
    {
        CalculateInterval();
    }

    protected void Update()
    {
        CheckingTimeThenDoStuffs();

        timeElapsed += Time.deltaTime;
    }

    protected void CheckingTimeThenDoStuffs()
    {
        // The check runs before deltaTime is added, so DoStuff fires on the frame after the
        // threshold is crossed.
        if (timeElapsed <= interval)
            return;

        CalculateInterval();
        timeElapsed = 0;
        DoStuff();
    }

    protected void CalculateInterval()
    {
        interval = Random.Range(intervalRange.x, intervalRange.y);
    }

    protected virtual void DoStuff()
    {
    } 
}
