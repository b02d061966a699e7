/*
 * Base class for enemy movement components. Subclasses supply path movement, pause, reverse,
 * knock-back and the SetSlowDownPercent speed hook, and this class adds timed slow-downs and the
 * movement events. SlowDown runs one coroutine at a time that applies a percent and then restores
 * originMoverPercentSpeed. OnEnable resets the stop, pause and speed state. OnDisable and
 * OnDestroy drop every subscriber of the four events, so listeners must subscribe again after each
 * re-enable.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class AbstractEnemyMover : MonoBehaviour {
	public event Action OnMovingCompleted;
	public event Action<int> OnWaypointChanged;
	public event Action OnMovingKilled;
	public event Action OnUpdate;
	public IEnumerator CoroutineSlowDown;
	public bool isMovingCompleted;
	[HideInInspector] public int closePlayerLevel;
	protected BaseEnemy enemy;
	protected float originMoverPercentSpeed = 1f;
	protected bool isPause;
	/// <summary>
	/// Set by StopMoving(true) and cleared on enable. While it is true, FireEvtMovingKilled raises
	/// nothing, so a forced stop is not reported as a kill.
	/// </summary>
	protected bool IsTemporaryStop;

	public bool IsPause {
		get {
			return isPause;
		}
	}

	public abstract void Move(Action OnCompletePath = null);
	public virtual void StopMoving(bool forceStop = false) {
		IsTemporaryStop = forceStop;
		isMovingCompleted = true;
	}
	protected abstract void SetSlowDownPercent(float percent);
	public abstract void PauseMoving();
	public abstract void ResumeMoving();
	public abstract void Reverse(float duration);
	public abstract void KnockBack(Vector3 direction, float force);

	protected virtual void Awake() {
		enemy = gameObject.GetComponent<BaseEnemy>();
	}

	public void SlowDown(float percent, float duration = 0.5f) {
		if (isPause) {
			return;
		}
		
		// Stopping the running slow-down first keeps a single timer active. A new slow then
		// replaces the old percent and duration, instead of an earlier timer restoring speed
		// part-way through it.
		if (CoroutineSlowDown != null) {
			StopCoroutine(CoroutineSlowDown);
		}

		CoroutineSlowDown = IE_SlowDown(percent, duration);
		StartCoroutine(CoroutineSlowDown);
	}

	protected IEnumerator IE_SlowDown(float percent, float duration) {
		SetSlowDownPercent(percent);
		yield return new WaitForSeconds(duration);
		// Restores the baseline set by SetMovingPercent rather than 1. For example, after
		// SetMovingPercent(0.5), a slow to 0.2 returns to 0.5.
		SetSlowDownPercent(originMoverPercentSpeed);
	}

	//public for boss battles
	public virtual void SetMovingPercent(float percent) {
		SetSlowDownPercent(percent);
		originMoverPercentSpeed = percent;
	}

	private void OnEnable() {
		isMovingCompleted = false;
		IsTemporaryStop = false;
		isPause = false;
		originMoverPercentSpeed = 1f;
	}

	protected virtual void FireEvtMovingCompleted() {
		if (OnMovingCompleted != null) {
			OnMovingCompleted();
		}
	}

	protected virtual void FireEvtWaypointChanged(int i) {
		if (OnWaypointChanged != null) {
			OnWaypointChanged(i);
		}
	}

	protected virtual void FireEvtUpdate() {
		if (OnUpdate != null) {
			OnUpdate();
		}
	}

	protected virtual void FireEvtMovingKilled() {
		if (IsTemporaryStop) {
			return;
		}

		if (OnMovingKilled != null) {
			OnMovingKilled();
		}
	}

	private void OnDisable() {
		ReleaseEvents();
	}

	public void ReleaseEvents() {
		if (OnMovingCompleted != null) {
			OnMovingCompleted = null;
		}

		if (OnWaypointChanged != null) {
			OnWaypointChanged = null;
		}

		if (OnUpdate != null) {
			OnUpdate = null;
		}

		if (OnMovingKilled != null) {
			OnMovingKilled = null;
		}
	}

	private void OnDestroy() {
		ReleaseEvents();
	}

	//release OnUpdate only [here for enemy inflate effect: stop enemy update & this reset]
	public virtual void ReleaseUpdateEvents() {
		if (OnUpdate != null) {
			OnUpdate = null;
		}
	}
}
