/*
 * Switches its Image between an enabled and a disabled sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusUI : MonoBehaviour {

	public Sprite enableSprite;
	public Sprite disableSprite;

	private Image imageSprite;

	void Awake()
	{
		CacheImageSprite();
	}

	private void CacheImageSprite()
	{
		imageSprite = gameObject.GetComponent<Image>();
	}

	public void SetStatus(bool on)
	{
		// Looks the Image up here too, in case SetStatus runs before Awake has.
		if (imageSprite == null)
		{
			CacheImageSprite();
		}

		if (on)
		{
			imageSprite.sprite = enableSprite;
		}
		else
		{
			imageSprite.sprite = disableSprite;
		}
	}
}
