/*
 * Adds a darkest-theme twinkle light to a particle effect. Each time the particle is enabled, one
 * light is spawned at its position and sized to the emission radius, and the light fades out when
 * the effect hides.
 */
using UnityEngine;

public class ParticleLightExtension : ParticleExtension
{
    [Header("Light Twinkles")]
    public GameObject lightPrefab; //light twinkle for darkest theme
    public LightTwinkleInformation lightInformation;

    private LightTwinkle lightTwink;

    public override void SetActiveParticle(bool enable)
    {
        base.SetActiveParticle(enable);
        if(enable)
            SpawnLightTwink();
    }

    private void SpawnLightTwink()
    {
        if (EnvironmentManager.Instance == null || EnvironmentManager.Instance.CurrentEnvironmentType != EnvironmentType.Darkest)
            return;

        if (lightPrefab == null)
            return;

        GameObject tmpLight = SpawnerManager.Instance.Instantiate(lightPrefab);
        tmpLight.transform.position = gameObject.transform.position;
        lightTwink = tmpLight.GetComponent<LightTwinkle>();

        // The light's scale follows the shape radius; for example, a radius of 1.5 gives a scale
        // of 1.5.
        lightInformation.size = particleShape.radius;
        lightTwink.Init(lightInformation);
    }

    protected override void Hide()
    {
        base.Hide();

        HideLightTwink();
    }

    private void HideLightTwink()
    {
        if (lightTwink != null)
            lightTwink.Hide();
    }
}
