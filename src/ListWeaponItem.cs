/*
 * One weapon tile in a list, with a picture, a background that reflects selection and lock state,
 * and a level fill bar.
 */
using AddComponent;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class ListWeaponItem : ListItemBase
{
	[SerializeField]
	private Image _image;

	[SerializeField]
	private Image _background;

	[SerializeField]
	private Image _weaponLevel;

	[SerializeField]
	Sprite normalBackground;

	[SerializeField]
	Sprite selectedBackground;

	[SerializeField]
	Sprite lockedBackground;

	private Sprite _sprite;

	public Image Image {
		get {
			return _image;
		}
	}

	public void SetImage(Sprite sprite)
	{
		_sprite = sprite;
		_image.sprite = sprite;
	}

	public void SetItemSelected(bool isSelected = true, bool isUnlock = true)
	{
		// Selection wins over lock state: a selected locked item still gets the selected
		// background.
		_background.sprite = isSelected ? selectedBackground : (isUnlock ? normalBackground : lockedBackground);
	}

	public void SetUnlock(bool isUnlock = false)
	{
		// Locked weapons are drawn as a black silhouette.
		_image.color = isUnlock ? Color.white : Color.black;
	}

	public void SetStarLevel(float level)
	{
		_weaponLevel.fillAmount = level;
	}
}
