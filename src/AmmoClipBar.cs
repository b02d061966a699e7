/*
 * Serializable pairing of a weapon type with the ammo progress widget that shows its clip.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AmmoClipBar
{
	public WEAPON_TYPE type;
	public AmmoUIProgress clipBar;
}
