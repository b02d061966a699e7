/*
 * An animator effect that removes itself after its clip has played. In the Darkest theme it also
 * spawns a twinkling light at its position, and that light fades away when the effect hides.
 */
using UnityEngine;

public class AutoDisableAnimatorWithLight : AutoDisableAnimator
{
    [Header("Light Aimbient Effect")]
    public GameObject lightPrefab; //light twinkle for darkest theme
    public LightTwinkleInformation lightInformation;

    private LightTwinkle lightTwink;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The light spawns 0.1 s after enabling and takes the effect's position at that moment.
        // The string must match the method name.
        Invoke("SpawnLightTwink", 0.1f);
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
        lightTwink = null;
    }
}
