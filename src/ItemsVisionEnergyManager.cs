/*
 * Runs the vision item (flash light or night vision) of a dark level on its energy. The item
 * spawns on the player when the level turns dark; while it is on, its energy drains by
 * energyDecay a second and the item switches itself off when the energy is gone; while it is off,
 * the energy comes back by energyRecover a second. The energy bar and the on/off button of the
 * game play screen follow it.
 */
using UnityEngine;

public class ItemsVisionEnergyManager : InstanceManager<ItemsVisionEnergyManager>
{
    public GameObject flashLightPrefab;
    public GameObject nightVisionPrefab;

    private BaseItemVisionInformation information;
    private GameObject visionItem;
    private float energy;
    private bool isActive;

    public void InitVisionItem(BaseItemVisionInformation information)
    {
        this.information = information;
        energy = information.energyMax;

        GameObject prefab = information.type == BONUS_ATTRIBUTE_TYPE.NIGHT_VISION ? nightVisionPrefab : flashLightPrefab;
        visionItem = SpawnerManager.Instance.Instantiate(prefab, Finder.Instance.playerController.positionSpawnFlashLight, Vector3.zero);

        SetActiveVisionItem(true);
    }

    public void SetActiveVisionItem(bool enable)
    {
        isActive = enable && information != null && energy > 0;
        if (visionItem != null)
        {
            visionItem.SetActive(isActive);
        }
        Menu<GamePlayMenu>.Instance.SetButtonEnableEnergyStatusUI(isActive);
    }

    public void ToggleActiveVisionItem()
    {
        SetActiveVisionItem(!isActive);
    }

    private void Update()
    {
        if (information == null)
        {
            return;
        }

        if (isActive)
        {
            energy = Mathf.Max(energy - information.energyDecay * Time.deltaTime, 0f);
            if (energy <= 0f)
            {
                SetActiveVisionItem(false);
            }
        }
        else
        {
            energy = Mathf.Min(energy + information.energyRecover * Time.deltaTime, information.energyMax);
        }

        Menu<GamePlayMenu>.Instance.SetEnergyProgress(energy, information.energyMax);
    }
}
