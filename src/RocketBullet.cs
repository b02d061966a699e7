/*
 * Drives a rocket through a chain of states. A delayed Active enters the active state, which hides
 * the sprites briefly and moves to twisting. Twisting follows the wps spline with LeanTween and
 * switches to straight flight when the spline completes. A hit damages everything within
 * damageRadius and enters exploding, which destroys the object. The enter and exit callbacks start
 * or stop each state's coroutine, and SwitchState links each step to the next.
 */
using System.Collections;
using UnityEngine;

public class RocketBullet : BaseBullet
{
	private BaseState explodingState;
	private BaseState twistingState;
	private BaseState straightState;
	private BaseState activeState;

	/// <summary>
	/// The RocketBullet found on this GameObject in Start; FlyStraight reads speed through it.
	/// </summary>
	RocketBullet rocketBullet;

	public float damageRadius;
	public Vector3[] wps;
	public SpriteRenderer mainRenderer;
	public TrailRenderer trailRenderer;

	/// <summary>
	/// Seconds both renderers stay hidden after activation before the main sprite is shown.
	/// </summary>
	public float intervalDelayVisible = 0.001f;

	public override void Start ()
    {
        rocketBullet = GetComponent<RocketBullet>();
        bulletCollider = GetComponent<BoxCollider2D>();
        base.Start ();
    }
        
    public override void InitStates ()
    {
        base.InitStates ();
		activeState = new BaseState ("active_state");
		twistingState = new BaseState ("twisting_state");
        straightState = new BaseState("straight_state");
        explodingState = new BaseState ("exploding_state");

        RegisterState (activeState);
        RegisterState(twistingState);
        RegisterState(straightState);
        RegisterState(explodingState);

        activeState.OnEnterState = OnEnterActiveState;
        activeState.OnExitState = OnExitActiveState;
        twistingState.OnEnterState = OnEnterTwistingState;
        twistingState.OnExitState = OnExitTwistingState;
        straightState.OnEnterState = OnEnterStraightState;
        straightState.OnExitState = OnExitStraightState;
        straightState.OnDuringState = OnDuringStraightState;
        explodingState.OnEnterState = OnEnterExplodingState;
        explodingState.OnExitState = OnExitExplodingState;

        Debug.Log("Init States ... rocker laucher");
    }

    void OnExitExplodingState()
    {
    }

    void OnEnterExplodingState()
    {
		Destroy (gameObject);
    }

    void OnDuringStraightState()
    {
    }

    void OnExitStraightState()
    {
		// FlyStraight never ends on its own, so leaving this state has to stop it.
		StopAllCoroutines ();
    }

    void OnEnterStraightState()
    {
		StartCoroutine (FlyStraight ());
    }

	IEnumerator FlyStraight()
	{
		while (true) {
			// Moves along the direction the rocket faces at speed units per second; for example,
			// speed 8 at 0.02 s per frame moves 0.16 units per frame.
			transform.position += transform.right * rocketBullet.speed * Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
	}

    void OnExitTwistingState()
    {
		StopAllCoroutines ();
    }

    void OnEnterTwistingState()
    {
		StartCoroutine (Twist ());
    }

    void OnExitActiveState()
    {
    }

    void OnEnterActiveState()
    {
		StartCoroutine (PrepareRocket());
    }

	IEnumerator PrepareRocket(){
		mainRenderer.enabled = false;
		trailRenderer.enabled = false;
		yield return new WaitForSeconds (intervalDelayVisible);
		mainRenderer.enabled = true;
		// The trail stays off here; Twist turns it on later.
		SwitchState (twistingState);
	}

	IEnumerator Twist()
	{
		// setSpeed makes the move run at a set speed instead of a fixed duration. Orienting to the
		// path turns the rocket, and straight flight then keeps that heading through
		// transform.right.
		LeanTween.moveSpline( gameObject, wps, 0 ).setSpeed(this.speed).setOrientToPath2d(true).setEase(LeanTweenType.linear).setOnComplete(delegate() {
			SwitchState(straightState);
		});

		// The trail turns on 0.1 s after the spline starts.
		yield return new WaitForSeconds (0.1f);
		trailRenderer.enabled = true;
	}

	IEnumerator _Active(){
		// Delays base.Active and the switch to activeState until the end of the current frame.
		yield return new WaitForEndOfFrame ();
		base.Active ();
		SwitchState(activeState);
	}

	public override void Active ()
    {
		StartCoroutine (_Active ());
    }
        
    /// <summary>
    /// Left empty because movement comes from the LeanTween spline and FlyStraight, not from
    /// Update.
    /// </summary>
    protected override void Move()
    {
    }

    protected override void OnHitCollider(RaycastHit2D hit)
    {
        Vector2 explodeVec = hit.point;
        // Collects every collider on layerMaskCollider within damageRadius of the hit point, so
        // one hit damages all targets in the blast.
        Collider2D[] cols = Physics2D.OverlapCircleAll(explodeVec, damageRadius, layerMaskCollider.value);
        if (cols.Length > 0) {
            foreach (var col in cols)
            {
                col.gameObject.GetComponent<IDamagable>().TakeDamage(this.damage);
            }
        }
        
		// Entering exploding destroys the rocket.
		SwitchState (explodingState);
    }

    public override void Update()
    {        
		base.Update ();
		// base.Update runs even while the rocket is inactive; collision checks start only once it
		// is active.
		if (!IsActive)
			return;
        CheckCollider();
        Move();
    }
}
