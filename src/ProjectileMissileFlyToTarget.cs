/*
 * A homing missile steered by a coroutine. Each frame the coroutine turns the missile gradually
 * toward targetPosition and moves it forward along its up axis at speed. When GetDistanceMahattan
 * to the target is at most 1, it stops and invokes OnFinishMoveToTarget. OnDisable makes the
 * missile damageable again and clears the callback, so a reused instance starts with no old
 * subscriber.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ProjectileMissileFlyToTarget : DamageableEntity
{
    [Header("ProjectileStraightToTarget")]
    public float lookAtTargetExtraAngle;
    [HideInInspector]
    public Vector3 targetPosition;
    public System.Action<ProjectileMissileFlyToTarget> OnFinishMoveToTarget;


    public override void StartMoving()
    {
        base.StartMoving();

        MissileFlyToTarget();
    }

    protected void MissileFlyToTarget()
    {
        StartCoroutine(IE_MissileFlyToTarget(targetPosition));
    }

    protected IEnumerator IE_MissileFlyToTarget(Vector3 targetPosition)
    {
        float turnDuration = 5f;
        float turnElapsedTime = 0f;
        while (true)
        {
            if (HA_SpaceHelper.Instance.GetDistanceMahattan(gameObject.transform.position, targetPosition) <= 1.0f) break;
            // Builds a rotation looking from the target back toward the missile, with forward as
            // the up hint; then only the z and w components are kept, leaving a turn about z.
            Quaternion newRotation = Quaternion.LookRotation(transform.position - targetPosition, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;
            // The slerp fraction grows over 5 seconds, so turning starts gentle and tightens:
            // after 2.5 seconds, each frame moves halfway toward the target heading.
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, turnElapsedTime / turnDuration);

            gameObject.transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
            turnElapsedTime += Time.deltaTime;
            yield return null;
        }

        if (OnFinishMoveToTarget != null) OnFinishMoveToTarget(this);
    }

    protected override void OnTakeDamage()
    {
        base.OnTakeDamage();

        SlowDown();
    }

    private void OnDisable()
    {
        IsCanTakeDamage = true;
        OnFinishMoveToTarget = null;
    }
}
