/*
 * Holds arrays of active gun and item objects and attribute information, reached through its
 * singleton base.
 */
using UnityEngine;

public class PlayerEquipmentContainer : SingletonBehaviour<PlayerEquipmentContainer>
{
    public GameObject[] activeGuns;
    public GameObject[] activeItems;
    public BaseAttributeInfor[] attributeInfors;
    public BaseBonusAttributeInfor[] bonusAttributeInfors;
    public BaseItemVisionInformation[] baseItemVisionInfors;
}
