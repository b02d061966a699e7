/*
 * Drives a continuous flame weapon. The first firing spawns one flame bullet parented to the
 * weapon, and later firings reactivate that same instance instead of spawning more. Each firing
 * also starts a looping shoot sound keyed by this object's instance ID. Only in the darkest
 * environment does it also place a flickering light. Leaving the active state and DeActive both
 * run the same teardown: stop the flame, stop the loop sound by that ID, and disable the light.
 */
using System;
using UnityEngine;
public class Weapon_FlameThrower : BaseWeapon
{
    [Header("Light Aimbient Effect")]
    public GameObject lightPrefab;
    public LightTwinkleInformation lightInformation;
    public Transform lightPosition;
    private BulletFlameThrower bulletFlameThrower;
    private LightTwinkle lightTwink;

    public override void InitStates()
    {
        base.InitStates();
        // Hooks the teardown into the active state's exit, so the flame, loop sound and light stop
        // whenever the weapon leaves that state, not only when DeActive is called.
        this.stateActive.OnExitState = this.OnExitActiveState;
    }

    private void OnExitActiveState()
    {
        if (this.bulletFlameThrower != null)
            this.bulletFlameThrower.DeActive();
        this.DisableAudioSource();
        this.HideLightTwink();
    }

    protected override void Handle_Firing()
    {
        base.Handle_Firing();
        this.Attack();
        this.SpawnLightTwink();
    }

    protected override void PlaySoundShoot()
    {
        // Keyed by instance ID so that DisableAudioSource can stop exactly this weapon's loop
        // through StopLoopSound.
        SingletonBehaviour<SoundManager>.Instance.PlayLoopSound(this.soundShoot, this.gameObject.GetInstanceID(), this.volumeScale);
    }

    private void Attack()
    {
        if (this.bulletFlameThrower == null)
            this.SpawnFlameBullet();
        else
            this.bulletFlameThrower.Active();
    }

    public override void DeActive()
    {
        base.DeActive();
        if (this.bulletFlameThrower != null)
            this.bulletFlameThrower.DeActive();
        this.DisableAudioSource();
        this.HideLightTwink();
    }

    private void DisableAudioSource() => SingletonBehaviour<SoundManager>.Instance.StopLoopSound(this.gameObject.GetInstanceID());

    private void SpawnFlameBullet()
    {
        GameObject flameObject = SpawnerManager.Instance.Instantiate(this.bulletPrefab);
        flameObject.transform.parent = this.gameObject.transform;
        // The muzzle is picked at random once, at spawn; because the flame is parented to the
        // weapon and then reused, it stays at that muzzle afterwards.
        Transform firePosition = this.firePositions[UnityEngine.Random.Range(0, this.firePositions.Length)];
        flameObject.transform.position = firePosition.position;
        flameObject.transform.rotation = firePosition.rotation;
        this.bulletFlameThrower = flameObject.GetComponent<BulletFlameThrower>();
        this.bulletFlameThrower.weaponParent = this.gameObject;
        this.bulletFlameThrower.SetAttributes(this);
        this.bulletFlameThrower.Active();
    }

    private void SpawnLightTwink()
    {
        // Skipped when there is no environment manager, when the level is not Darkest, or when no
        // light prefab is set.
        if (EnvironmentManager.Instance == null || EnvironmentManager.Instance.CurrentEnvironmentType != EnvironmentType.Darkest || this.lightPrefab == null)
            return;
        if (this.lightTwink != null)
        {
            // Reuses the existing light by moving it back to lightPosition and running Init again
            // with lightInformation.
            this.lightTwink.transform.position = this.lightPosition.position;
            this.lightTwink.Init(this.lightInformation);
        }
        else
        {
            GameObject lightObject = SpawnerManager.Instance.Instantiate(this.lightPrefab);
            lightObject.transform.position = this.lightPosition.position;
            this.lightTwink = lightObject.GetComponent<LightTwinkle>();
            this.lightTwink.Init(this.lightInformation);
        }
    }

    private void HideLightTwink()
    {
        if (this.lightTwink == null)
            return;
        this.lightTwink.Disable();
    }
}
