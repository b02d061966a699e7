/*
 * Shows a barrier sprite under the player that reflects health and shield events received through
 * EventManager. InitBarrier must run first, because until IsInited is set both handlers log an
 * error and return. A health change converts health into a percentage and picks NORMAL, WEAK or
 * BROKEN, and each state plays its own Animator state. A negative health change flashes the sprite
 * red, and a negative shield change flashes it with shieldEffColor. In both cases the tween's
 * completion sets the color back to white.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBarrier : MonoBehaviour {

    Animator animator;
    SpriteRenderer playerBarrierRenderer;
    IEnumerator coroutineTakeDamageColor;
    PlayerBarieType _barrierState;
    bool IsInited; 

    // Doi Mau Khien Player Trong Suy Yeu Levels:
    [Header("Configs")]
    public int[] barieHealthPercentLevel = new int[]{ 50, 20};
    Color shieldEffColor = Color.cyan;

    private void Awake()
    {
        RegisterEvents(); 
        // The parsed color replaces the cyan default and is used only for the shield flash.
        ColorUtility.TryParseHtmlString("#54BDEDFF", out shieldEffColor);
    }

    private void RegisterEvents()
    {
        EventManager.Instance.AddListener<OnPlayerHealthChange>(OnPlayerHealthChange);
        EventManager.Instance.AddListener<OnPlayerShieldChange> (OnPlayerShieldChange);
    }

    private void RemoveEvents()
    {
        EventManager.Instance.RemoveListener<OnPlayerHealthChange>(OnPlayerHealthChange);
        EventManager.Instance.RemoveListener<OnPlayerShieldChange>(OnPlayerShieldChange);
    }

    private void OnDestroy()
    {
        RemoveEvents(); 
    }

    /// <summary>
    /// Old children are destroyed first, so only the newest spawned barrier stays under this
    /// object. The animator and renderer references always point to that newest barrier.
    /// </summary>
    public void InitBarrier(GameObject barrierAppear) {
        // Remove All Child
        RemoveAllChild(); 

        // Spawn New Player Barrier:
        GameObject barrierplayer = SpawnerManager.Instance.Instantiate(barrierAppear);
        barrierplayer.transform.parent = gameObject.transform;
        // A zero local position keeps the barrier centered on the player.
        barrierplayer.transform.localPosition = Vector3.zero;
        animator = barrierplayer.GetComponent<Animator>();
        playerBarrierRenderer = barrierplayer.GetComponent<SpriteRenderer>();

        IsInited = true; 
    }

    void RemoveAllChild() {
        // Destroy takes effect at the end of the frame, so the old children still exist while the
        // new one is being set up.
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }
        
    public void ResetBarie() {
        if (!IsInited)
            return; 
        PlayAnimationBarrierState(1);
        playerBarrierRenderer.color = Color.white;
    }

    // Listening to Player health change:
    void OnPlayerHealthChange(OnPlayerHealthChange parameters)
    {
        if(!IsInited)
        {
            Debug.LogError("Player Barrie is not inited!"); 
            return;
        }

        // The barrier state is updated for every health change, healing included, before the
        // damage check below.
        ChangeBarrierByHealth(parameters.currentHealth, parameters.maxHealth);

        if (parameters.changeValue >= 0)    // Healing, do nothing
            return;
        // Player take damages, Do Color:
        playerBarrierRenderer.DOColor(Color.red, 0.2f).OnComplete(() => {
            playerBarrierRenderer.color = Color.white;
        });
    }

    // Listening to Player Shield change
    void OnPlayerShieldChange(OnPlayerShieldChange parameters)
    {
        if (!IsInited)
        {
            Debug.LogError("Player Barrie is not inited!");
            return;
        }
        if (parameters.changeValue >= 0)    // Not Changing, do nothing
            return;
        // Player take damages, Do Color:
        playerBarrierRenderer.DOColor(shieldEffColor, 0.2f).OnComplete(() => {
            playerBarrierRenderer.color = Color.white;
        });
    }

    // Chay mau nhap nhay khi nhan dame.
    void ShowBarieTakeDamageColor()
    {
        // Stopping the running flash first means a new hit restarts the red flash, instead of an
        // older coroutine turning the color white partway through.
        if (coroutineTakeDamageColor != null)
        {
            StopCoroutine(coroutineTakeDamageColor);
        }
        coroutineTakeDamageColor = IE_DoTakeDamageColor();
        StartCoroutine(coroutineTakeDamageColor);
    }

    IEnumerator IE_DoTakeDamageColor()
    {
        playerBarrierRenderer.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        playerBarrierRenderer.color = Color.white; 
    }

    // Dua vao hp thay mau khien:
    void ChangeBarrierByHealth(float currentHealth, float maxHealth) 
    {
        float percentage = GetCurrentHealthPercentage(currentHealth, maxHealth);

        // Thresholds are checked from the lowest one up. With the default {50, 20}, 15% gives
        // BROKEN, 35% and exactly 50% give WEAK, and 80% gives NORMAL. The array needs at least
        // two entries, with index 1 being the lower threshold.
        if (percentage <= barieHealthPercentLevel[1])
        {
            ChangeBarrier(PlayerBarieType.BROKEN);
        }
        else if (percentage <= barieHealthPercentLevel[0])
        {
            ChangeBarrier(PlayerBarieType.WEAK);
        }
        else 
        {
            ChangeBarrier(PlayerBarieType.NORMAL);
        }
    }

    // Get Percentage based on input
    float GetCurrentHealthPercentage(float currentHealth, float maxHealth) 
    {
        // With maxHealth at zero the float division gives Infinity or NaN. Both fail every
        // threshold test, so NORMAL is chosen.
        return currentHealth / maxHealth * 100;
    }

    // Doi mau khien:
    void ChangeBarrier(PlayerBarieType state) 
    {
        // _barrierState starts at the enum's default value, so a first request for that same state
        // plays no animation.
        if (_barrierState == state)
            return;
        _barrierState = state;
        switch (state)
        {
            case PlayerBarieType.NORMAL:
                SwitchPlayerBarrier(1);
                break;
            case PlayerBarieType.WEAK:
                SwitchPlayerBarrier(2);
                break;
            case PlayerBarieType.BROKEN:
                SwitchPlayerBarrier(3);
                break;
        }
    }

    void SwitchPlayerBarrier(int index) 
    {
        // Only the upper bound is checked. ChangeBarrier passes only 1, 2 or 3.
        if (index > 3)
        {
            Debug.LogError("Only have 3 barriers"); 
            return; 
        }
        PlayAnimationBarrierState(index);
    }

    // Do Animation:
    void PlayAnimationBarrierState(int index) {
        // For example, index 2 plays "State_02". Layer -1 and normalized time 0 restart the state
        // from its beginning.
        string animName = string.Format("State_0{0}", index);
        animator.Play(animName, -1, 0);
    }

}
