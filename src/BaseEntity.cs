/*
 * A damageable state-machine entity whose health starts at maxHealth. Each accepted hit lowers
 * health, flashes the sprite red, spawns a hit effect and calls the OnTakeDamage hook. When health
 * reaches zero or below, it switches to a registered destroyed state. Entering that state hides
 * the entity, which spawns one randomly chosen destroy effect and removes the object through
 * SpawnerManager.
 */
using DG.Tweening;
using UnityEngine;
using DG.Tweening.Core;

public class BaseEntity : AbstractFSMBehaviour, IDamagable
{
    [Header("Commons")]
	public SpriteRenderer spriteRenderer;
	public GameObject takeDamageEffect;
	public GameObject[] effectsDestroy;
	public Transform effectDestroyPosition;
	public float maxHealth;

	protected float health;
	protected BaseState stateDestroyed;
	[HideInInspector]
	public bool IsCanTakeDamage = true;

    public override void Start()
    {
        base.Start();

        health = maxHealth;
    }

    public override void InitStates()
	{
		base.InitStates();

		stateDestroyed = new BaseState("stateDestroyed");
		RegisterState(stateDestroyed);
		// The destroyed state's entry callback runs OnEnterStateDestroyed, which subclasses can
		// override.
		stateDestroyed.OnEnterState = OnEnterStateDestroyed;
	}

	public void TakeDamage(float amount, DamageExtraInfomation infomation)
	{
		if (!IsCanTakeDamage) return;

		health -= amount;
		ShowTakeDamageColor();
		ShowTakeDamageEffect();
		OnTakeDamage();

		// Health can go below zero: 10 health taking 15 damage ends at -5 and still triggers
		// destruction.
		if (health <= 0)
		{
			SwitchState(stateDestroyed);
		}
	}

	protected virtual void OnTakeDamage()
	{

	}

	protected virtual void ShowTakeDamageColor()
	{
        if (spriteRenderer == null) return;
		spriteRenderer.color = Color.red;
		// Stops any running color tween so a quick second hit starts the red-to-white fade over
		// 0.25 seconds again.
		spriteRenderer.DOKill();
		spriteRenderer.DOColor(Color.white, 0.25f);
	}

	protected virtual void ShowTakeDamageEffect()
	{
        if (takeDamageEffect == null) return;
        var effect = SpawnerManager.Instance.Instantiate(takeDamageEffect);
        effect.transform.position = this.gameObject.transform.position;
    }

	protected virtual void OnEnterStateDestroyed()
	{
		Hide();
	}

	public virtual void Hide()
	{
		SpawnEffectDestroy();
		SpawnerManager.Instance.Destroy(gameObject);
	}

	protected virtual void SpawnEffectDestroy()
	{
		// An empty effectsDestroy array spawns no destroy effect.
		if (effectsDestroy.Length <= 0) return;

		var index = Random.Range(0, effectsDestroy.Length);
		var effect = SpawnerManager.Instance.Instantiate(effectsDestroy[index]);
		effect.transform.position = effectDestroyPosition.position;
	}
}
