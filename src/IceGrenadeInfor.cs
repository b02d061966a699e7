/*
 * Item info type for ice grenades, adding nothing to BaseItemInfor.
 */
using UnityEngine;

public class IceGrenadeInfor : BaseItemInfor
{
}
