/*
 * Vision item stats type for night vision, with no extra fields.
 */
using UnityEngine;

public class NightVisionInfor : BaseItemVisionInformation
{
}
