/*
 * Item info type for normal grenades, adding nothing to BaseItemInfor.
 */
using UnityEngine;

public class NormalGrenadeInfor : BaseItemInfor
{
}
