/*
 * Enemy behaviour run as a state machine: InitStates registers idle, moving, attacking, freeze and
 * death states, and the switches between them drive the mover, the attack coroutine and the
 * animator. The moving state hands the mover OnMovingEnded as both its finish and its killed
 * callback, and that callback starts attacking only while the enemy is still moving. Freeze saves
 * the current state so the freeze coroutine can go back to it afterwards. Objects are reused
 * through SpawnerManager, so OnEnable refills health and clears the state on each reuse.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy walks its mover's waypoints once ActiveEnemy is called and, where the path ends or the
/// mover is stopped short, attacks the player every attackRate seconds. Damage slows it down and
/// flashes it; at zero health it spawns its dead effect, raises OnEnemyDead and is recycled.
/// </summary>
public class BaseEnemy : AbstractFSMBehaviour, IDamagable
{
    [Header("Attributes")]
    public float maxHealth;
    public float damage;
    public float speed;
    public float attackRate = 1f;
    /// <summary>
    /// Passed with damage to the player's Hurt on every attack.
    /// </summary>
    public float shieldPenetration = 0.5f;

    [Header("Rewards")]
    public int gold;
    public int ruby;

    [Header("Health Bar")]
    public GameObject healthBar;
    public Transform healthBarFill;

    [Header("Effects")]
    public GameObject[] zombieExpPrefabs;
    public GameObject[] freezeIcePrefabs;
    /// <summary>
    /// Scale on x and y of the ice spawned by a freeze.
    /// </summary>
    public float iceSize = 1f;

    /// <summary>
    /// Set by ActiveEnemy and cleared by Stop; InitStates reads it to start moving when activation
    /// came first.
    /// </summary>
    [HideInInspector]
    public bool IsActived;

    protected float health;
    protected AbstractEnemyMover enemyMover;
    protected Animator animator;
    protected SpriteRenderer spriteRenderer;
    /// <summary>
    /// Damage type of the killing hit, used to pick the dead effect; left unchanged when the
    /// killing hit carries no information.
    /// </summary>
    protected DamagedByType deadByDamageType;

    protected IEnumerator coroutineFreeze;
    protected float freezeDuration;
    protected FreezeIce freezeIce;

    private BaseState stateIdle;
    private BaseState stateMoving;
    private BaseState stateAttacking;
    private BaseState stateFreeze;
    private BaseState stateDeath;
    /// <summary>
    /// State the freeze coroutine returns to once the freeze ends.
    /// </summary>
    private IState stateBeforeFreeze;
    private IEnumerator coroutineAttack;
    private IEnumerator coroutineTakeDamageColor;
    /// <summary>
    /// Saved by the first TogglePauseAnimation call and given back by the second.
    /// </summary>
    private float lastAnimatorSpeed;
    /// <summary>
    /// Set on the killing hit so that later hits and freezes are ignored.
    /// </summary>
    private bool IsDead;

    public SpriteRenderer SpriteRenderer
    {
        get
        {
            return spriteRenderer;
        }
    }

    protected virtual void Awake()
    {
        CacheData();
    }

    protected virtual void CacheData()
    {
        enemyMover = gameObject.GetComponent<AbstractEnemyMover>();
        animator = gameObject.GetComponent<Animator>();
        // The sprite renderer may sit on a child object, unlike the mover and animator.
        spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
    }

    protected virtual void OnEnable()
    {
        // A recycled enemy starts over with full health and no state.
        health = maxHealth;
        IsDead = false;
        currentState = null;
    }

    public override void InitStates()
    {
        base.InitStates();

        stateIdle = new BaseState("stateEnemyIdle");
        RegisterState(stateIdle);

        stateMoving = new BaseState("stateEnemyMoving");
        RegisterState(stateMoving);
        // Idle has no enter action, so switching to it only leaves the previous state.
        stateMoving.OnEnterState = OnEnterMovingState;

        stateAttacking = new BaseState("stateEnemyAttacking");
        RegisterState(stateAttacking);
        stateAttacking.OnEnterState = OnEnterAttackingState;
        stateAttacking.OnExitState = OnExitAttackingState;

        stateFreeze = new BaseState("stateFreeze");
        RegisterState(stateFreeze);
        stateFreeze.OnEnterState = OnEnterFreezeState;

        stateDeath = new BaseState("stateDeath");
        RegisterState(stateDeath);
        stateDeath.OnEnterState = OnEnterDeathState;

        // ActiveEnemy is usually called right after the enemy is instantiated, before its states exist.
        if (IsActived)
        {
            SwitchState(stateMoving);
        }
    }

    #region Wave control

    /// <summary>
    /// Scales maxHealth and refills health: maxHealth 100 with multi 1.5 gives 150 of 150. The
    /// scaled maxHealth stays on the object, so a reused enemy keeps it and a second call
    /// multiplies again.
    /// </summary>
    public void MultilpleHealth(float multi)
    {
        maxHealth *= multi;
        health = maxHealth;
    }

    public void MultilpleDamage(float multi)
    {
        // Scales the damage of each attack; repeated calls compound.
        damage *= multi;
    }

    public virtual void ActiveEnemy()
    {
        IsActived = true;
        // Before InitStates has run there is no state to switch to; InitStates starts moving
        // itself.
        if (stateMoving != null)
        {
            SwitchState(stateMoving);
        }
    }

    public void Stop()
    {
        IsActived = false;
        enemyMover.StopMoving(true);
        SwitchState(stateIdle);
    }

    public void Reverse(float duration)
    {
        // Idles the state machine but keeps the move animation while the mover runs backwards for
        // duration.
        SwitchState(stateIdle);
        PlayAnimation("move");
        enemyMover.Reverse(duration);
    }

    /// <summary>
    /// Takes the enemy out of the level with its dead effect but without rewards or OnEnemyDead.
    /// </summary>
    public void Remove()
    {
        // Stops the flash, freeze and attack coroutines before the object goes back to the
        // spawner.
        StopAllCoroutines();
        enemyMover.StopMoving(true);
        CreateDeadEffect();
        SpawnerManager.Instance.Destroy(gameObject);
    }

    #endregion

    #region Moving and attacking

    private void OnEnterMovingState()
    {
        PlayAnimation("move");
        // A mover paused by a freeze resumes where it stopped instead of starting its path again.
        if (enemyMover.IsPause)
        {
            enemyMover.ResumeMoving();
            return;
        }

        // Removing before adding keeps a single subscription when the enemy re-enters moving or is
        // reused.
        enemyMover.OnMovingKilled -= OnMovingEnded;
        enemyMover.OnMovingKilled += OnMovingEnded;
        enemyMover.Move(OnMovingEnded);
    }

    private void OnMovingEnded()
    {
        // Ignores ends that arrive after the enemy has left moving, for example once stopped or
        // dead.
        if (currentState != stateMoving)
            return;
        SwitchState(stateAttacking);
    }

    private void OnEnterAttackingState()
    {
        coroutineAttack = IE_AttackPlayer();
        StartCoroutine(coroutineAttack);
    }

    private IEnumerator IE_AttackPlayer()
    {
        var player = Finder.Instance.playerController;
        // Hits at once on entering, then every attackRate seconds until the state is left: with
        // attackRate 1, hits land at 0, 1 and 2 seconds.
        while (true)
        {
            PlayAnimation("attack");
            player.Hurt(damage, shieldPenetration);
            player.CreateBloodExp();
            yield return new WaitForSeconds(attackRate);
        }
    }

    private void OnExitAttackingState()
    {
        if (coroutineAttack != null)
            StopCoroutine(coroutineAttack);
    }

    private void PlayAnimation(string stateName)
    {
        if (animator == null)
            return;
        animator.Play(stateName);
    }

    #endregion

    #region Damage

    public virtual void TakeDamage(float amount, DamageExtraInfomation damageInfomation)
    {
        if (IsDead)
            return;

        // Reports only the damage health could absorb: 30 health hit for 50 reports 30.
        EventManager.Instance.TriggerEvent(new OnPlayerDoDamageToEnemy { amount = Mathf.Min(amount, health) });
        health -= amount;
        ShowHealthBar();
        ShowTakeDamageColor();
        SlowDown();

        // Health at or below zero is death: 30 health hit for 30 dies.
        if (health > 0)
            return;

        IsDead = true;
        if (damageInfomation != null)
        {
            deadByDamageType = damageInfomation.damageByType;
        }
        SwitchState(stateDeath);
    }

    public virtual void TakeHeal(float amount)
    {
        health = Mathf.Min(health + amount, maxHealth);
    }

    protected virtual void ShowHealthBar()
    {
        if (healthBar == null)
            return;
        healthBar.SetActive(true);
        // Fill follows the health ratio, clamped: 150 of 100 shows full, below zero shows empty.
        healthBarFill.localScale = new Vector3(Mathf.Clamp01(health / maxHealth), 1f, 1f);
    }

    protected virtual void SlowDown()
    {
        enemyMover.SlowDown(0.8f);
    }

    public virtual void DoKnockBack(Vector3 direction, float force = 0f)
    {
        enemyMover.KnockBack(direction, force);
    }

    private void ShowTakeDamageColor()
    {
        // A new hit restarts the red flash so an earlier flash cannot turn white too soon.
        if (coroutineTakeDamageColor != null)
            StopCoroutine(coroutineTakeDamageColor);
        coroutineTakeDamageColor = IE_DoTakeDamageColor();
        StartCoroutine(coroutineTakeDamageColor);
    }

    protected virtual IEnumerator IE_DoTakeDamageColor()
    {
        SetColorRenderer(Color.red);
        yield return new WaitForSeconds(0.15f);
        SetColorRenderer(Color.white);
    }

    protected virtual void SetColorRenderer(Color color)
    {
        if (spriteRenderer == null)
            return;
        spriteRenderer.color = color;
    }

    #endregion

    #region Freeze

    /// <summary>
    /// A freeze that is already running is neither extended nor restarted.
    /// </summary>
    public void Freeze(float duration)
    {
        // Dead enemies and enemies already frozen ignore a new freeze.
        if (IsDead || currentState == stateFreeze)
            return;

        freezeDuration = duration;
        stateBeforeFreeze = currentState;
        SwitchState(stateFreeze);
    }

    protected virtual void OnEnterFreezeState()
    {
        // Stops a leftover freeze coroutine before starting a new one.
        if (coroutineFreeze != null)
        {
            StopCoroutine(coroutineFreeze);
        }
        coroutineFreeze = Freezing();
        StartCoroutine(coroutineFreeze);
    }

    /// <summary>
    /// The mover stays paused: going back to the moving state resumes it where it stopped.
    /// </summary>
    protected virtual IEnumerator Freezing()
    {
        enemyMover.PauseMoving();
        TogglePauseAnimation();
        SpawnFreezeIce();
        yield return new WaitForSeconds(freezeDuration);
        TogglePauseAnimation();
        freezeIce = null;

        // Returns to the saved state only if the enemy is still frozen after the wait.
        if (currentState == stateFreeze)
        {
            SwitchState(stateBeforeFreeze);
        }
    }

    protected virtual void SpawnFreezeIce()
    {
        // Random.Range with ints excludes its upper bound, so every index from 0 to Length - 1 can
        // be picked; the array must not be empty.
        var icePrefab = freezeIcePrefabs[Random.Range(0, freezeIcePrefabs.Length)];
        var iceObject = SpawnerManager.Instance.Instantiate(icePrefab);
        iceObject.transform.position = gameObject.transform.position;
        iceObject.transform.localScale = new Vector3(iceSize, iceSize, 1);

        freezeIce = iceObject.GetComponent<FreezeIce>();
        freezeIce.SetSortingLayer(GetSortingOrder());
        freezeIce.StartFreeze(freezeDuration);
    }

    protected virtual int GetSortingOrder()
    {
        // Without a sprite renderer the ice uses order 100; otherwise it draws five above the
        // enemy, so order 10 gives 15.
        if (spriteRenderer == null)
            return 100;
        return spriteRenderer.sortingOrder + 5;
    }

    /// <summary>
    /// The first call keeps the animator speed and stops it; the next call gives it back.
    /// </summary>
    protected virtual void TogglePauseAnimation()
    {
        if (animator == null)
            return;

        // A speed above zero means running: save it and stop; otherwise give the saved speed back.
        if (animator.speed > 0)
        {
            lastAnimatorSpeed = animator.speed;
            animator.speed = 0;
        }
        else
        {
            animator.speed = lastAnimatorSpeed;
        }
    }

    #endregion

    #region Death

    protected virtual void OnEnterDeathState()
    {
        // Stops attack, flash and freeze coroutines so none of them acts on the recycled object.
        StopAllCoroutines();
        enemyMover.StopMoving(true);
        CreateDeadEffect();

        // Raised before the object is handed back to the spawner.
        EventManager.Instance.TriggerEvent(new OnEnemyDead { deadEnemy = this });

        SpawnerManager.Instance.Destroy(gameObject);
    }

    protected virtual void CreateDeadEffect()
    {
        // With no effect prefabs no dead effect is made.
        if (zombieExpPrefabs == null || zombieExpPrefabs.Length <= 0)
            return;

        var deadExp = SpawnerManager.Instance.Instantiate(GetDeadExpPrefab(deadByDamageType));
        deadExp.transform.position = gameObject.transform.position;
    }

    protected GameObject GetDeadExpPrefab(DamagedByType damagedByType)
    {
        // Damage types map to prefabs from value 1: value 1 uses index 0, value 2 index 1; value 0
        // or a value past the array falls back to index 0.
        var index = (int)damagedByType - 1;
        if (index < 0 || index >= zombieExpPrefabs.Length)
        {
            index = 0;
        }
        return zombieExpPrefabs[index];
    }

    #endregion
}
