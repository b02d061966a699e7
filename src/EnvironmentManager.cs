/*
 * Switches a level into one of the visual themes and remembers which one is active, so effects
 * such as twinkle lights can read CurrentEnvironmentType before they spawn. Normal changes
 * nothing. Darkest turns on the 2D lighting system on the main camera, an opaque environment
 * light, the barrier light, and the vision-energy item and its UI. Fog and Snow each spawn their
 * prefab at a set point. The instance is found in the scene on first use and then cached.
 */
using UnityEngine;
using Light2D;

public class EnvironmentManager : MonoBehaviour
{
    private static EnvironmentManager instance;

    //Singleton
    public static EnvironmentManager Instance
    {
        get
        {
            // FindObjectOfType runs only while nothing is cached, and it returns null when no
            // manager is in the scene; the light-spawning effects check for that.
            if (instance == null)
                instance = FindObjectOfType<EnvironmentManager>();

            return instance;
        }
    }

    [Header("Darkest theme")]
    public GameObject barrierLight;
    public SpriteRenderer environmentLight;
    [HideInInspector]
    public Color LightingCameraColor = Color.black;

    [Header("Fog theme")]
    public GameObject fogPrefab;
    public Transform fogSpawnPosition;

    [Header("Snow Theme")]
    public GameObject snowPrefab;
    public Transform snowSpawnPosition;

    private EnvironmentType currentEnvironmentType;
    public EnvironmentType CurrentEnvironmentType { get => currentEnvironmentType; set => currentEnvironmentType = value; }

    public void EnableEnvironment(EnvironmentType type)
    {
        // The type is stored before the switch, so it is recorded even when the theme setup below
        // stops early.
        CurrentEnvironmentType = type;
        switch(type)
        {
            case EnvironmentType.Normal:
                //do nothing
                break;
            case EnvironmentType.Darkest:
                EnableDarkestTheme();
                break;
            case EnvironmentType.Snow:
                EnableSnowTheme();
                break;
            case EnvironmentType.Fog:
                EnableFogTheme();
                break;
        }
    }

    // Darkest theme --------- BEGIN -----------
    private void EnableDarkestTheme()
    {
        //Enable lighting system-----
        if(Camera.main.GetComponent<LightingSystem>())
        {
            Camera.main.GetComponent<LightingSystem>().enabled = true;
        }
        else
        {
            Debug.LogError("Lighting 2d System is not attach to main camera!");
            // Without the lighting system, the rest of the theme is skipped, including the
            // environment light, barrier light and energy UI.
            return;
        }

        //enable Environment
        Color tmpColor = LightingCameraColor;
        // Alpha is forced to 1 so the light sprite is fully opaque; with the default black this
        // gives opaque black.
        tmpColor.a = 1;
        environmentLight.color = tmpColor;
        environmentLight.gameObject.SetActive(true);

        //enable barrier light
        SetActiveBarrierLight(true);

        BaseItemVisionInformation information = GetItemVisionInformation();
        // With no vision item equipped, the item is not initialized and the energy UI stays off.
        if (information == null)
            return;

        //init information
        InstanceManager<ItemsVisionEnergyManager>.Instance.InitVisionItem(information);

        //turn on info panel
        Menu<GamePlayMenu>.Instance.SetActiveEnergyUI(true);
    }

    private BaseItemVisionInformation GetItemVisionInformation()
    {
        // Only the first entry is used, and a null or empty array gives null.
        BaseItemVisionInformation[] informations = SingletonBehaviour<PlayerEquipmentContainer>.Instance.baseItemVisionInfors;
        if(informations != null && informations.Length > 0)
        {
            return informations[0];
        }
        return null;
    }

    /// <summary>
    /// Set active barrier light
    /// </summary>
    /// <param name="enable"></param>
    private void SetActiveBarrierLight(bool enable)
    {
        if(barrierLight == null)
        {
            Debug.LogError("Barrier light is null");
            return;
        }
        barrierLight.SetActive(enable);
    }
    // Darkest theme --------- END -----------

    //Fog Theme ------------ BEGIN -------------
    private void EnableFogTheme()
    {
        // The fog is placed at fogSpawnPosition, and no reference to it is kept here.
        GameObject tmpFog = SpawnerManager.Instance.Instantiate(fogPrefab);
        tmpFog.transform.position = fogSpawnPosition.position;
    }
    //Fog Theme ------------ END -------------


    //Snow Theme ------------ BEGIN -------------
    private void EnableSnowTheme()
    {
        GameObject tmpSnow = SpawnerManager.Instance.Instantiate(snowPrefab);
        tmpSnow.transform.position = snowSpawnPosition.position;
    }
    //Snow Theme ------------ END -------------
}
