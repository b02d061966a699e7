/*
 * A grenade that moves through its mover and, when the move completes, explodes and shakes the
 * main camera. Start finds a CameraShake on the main camera or adds one, so the shake always has a
 * component to use. Hiding returns the object through SpawnerManager. The explosion sound plays on
 * sound channel 3 at the clip's volume scale.
 */
using DG.Tweening;
using UnityEngine;

public class GrenadeMissileSupport : BaseGrenade
{
    [Header("Sounds")]
    public AudioClipExtend soundExplosion;

    [Header("GrenadeMissileSupport")]
    public float shakeCameraAmplitude = 0.5f;
    public float shakeCameraDecay = 0.01f;

    private CameraShake cameraShake;

    protected void Start()
    {
        cameraShake = Camera.main.GetComponent<CameraShake>();

        if (cameraShake == null)
        {
            cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
        }
    }

    /// <summary>
    /// Moving through distance
    /// </summary>
    protected override void Move()
    {
        // The callback is set before Move starts, so the move's completion reaches
        // OnCompleteMoving and triggers the explosion.
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    /// <summary>
    /// What happen when moving is completed
    /// </summary>
    private void OnCompleteMoving(Vector2 endPosition)
    {
        DoExplosive();
        ShakeCamera();
    }

    private void ShakeCamera()
    {
        // The shake uses the configured decay and amplitude on the x and y axes only.
        cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude, new Vector3(1, 1, 0));
    }

    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }

    protected override void PlaySoundExp()
    {
        SoundManager.Instance.PlayChannelSound(3, soundExplosion.clip, soundExplosion.volumeScale);
    }
}
