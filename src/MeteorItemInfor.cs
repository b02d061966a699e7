/*
 * Item stats type for the meteor item, adding no fields.
 */
using UnityEngine;

public class MeteorItemInfor : BaseItemInfor
{
}
