/*
 * Base class for damaging projectiles, holding damage, speed and shield penetration. It finds the
 * player when movement starts and hurts the player when a move completes. Subclasses store their
 * DOTween path tween in tweenMove, so SlowDown can briefly lower its time scale.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class DamageableEntity : BaseEntity
{
    [Header("Options")]
    [HideInInspector]
    public float damage;
    public float speed;
    [HideInInspector]
    public float shieldPenetration;

    [Header("Defaults")]
    public float slowDownPercent = 0.8f;

    protected PlayerController player;
    protected System.Collections.IEnumerator coroutineSlowdown;

    protected TweenerCore<Vector3, Path, PathOptions> tweenMove;

    protected virtual void DoDamage(GameObject victim)
    {
        var tmp = victim.transform;

        // Walks up through the parents until it finds an IDamagable or reaches the root; the check
        // below covers a root that has none.
        while (tmp.gameObject.GetComponent<IDamagable>() == null)
        {
            if (tmp.parent == null) break;
            tmp = tmp.parent;
        }

        if (tmp.gameObject.GetComponent<IDamagable>() == null)
        {
            DebugColor.Log("Victim can't damaged!", Color.red);
            return;
        }

        tmp.gameObject.GetComponent<IDamagable>().TakeDamage(damage, new DamageExtraInfomation
        {
            damageByType = DamagedByType.None,
            damageByWeapon = DamageableWeapon.NONE
        });
    }

    public virtual void StartMoving()
    {
        // The player is looked up once and stored for later calls.
        if (player == null) player = Finder.Instance.playerController;
    }

    protected virtual void OnCompleteMoving()
    {
        player.Hurt(damage, this.shieldPenetration);
        player.CreateBloodExp();
        Hide();
    }

    protected virtual void SlowDown()
    {
        if (tweenMove == null) return;

        // A new hit stops the running slowdown and starts it again, so repeated hits extend the
        // slow period instead of stacking it.
        if (coroutineSlowdown != null) StopCoroutine(coroutineSlowdown);
        coroutineSlowdown = IE_SlowDown();
        StartCoroutine(coroutineSlowdown);
    }

    public System.Collections.IEnumerator IE_SlowDown()
    {
        // With the default 0.8, the tween runs at 80% speed for 0.5 seconds, then goes back to
        // full speed.
        tweenMove.timeScale = slowDownPercent;
        yield return new WaitForSeconds(0.5f);
        tweenMove.timeScale = 1;
    }
}
