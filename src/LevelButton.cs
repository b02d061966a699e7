/*
 * Drives one level-select button. SetLocked switches between the locked look (locked sprite and
 * pressed sprite, title and stars hidden, not clickable) and the unlocked look, and SetStars then
 * lights stars. Unlocking resets every star to the off sprite, so SetStars must be called after
 * SetLocked(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	private bool isLocked = false;
	private Button button;
	public GameObject title;
	public Sprite unlockedImage;
	public Sprite lockedImage;
	public Sprite lockedPressedImage;
	public Sprite starOn;
	public Sprite starOff;
	public Image[] stars;

	void Awake()
	{
		button = GetComponent<Button>();
	}

	public void SetTitle(string title)
	{
	}

	public void SetDefaultImages(Sprite unlockedImage, Sprite lockedImage, Sprite lockedPressedImage, Sprite starOn, Sprite starOff)
	{
		// Only fills sprites left empty in the Inspector, so per-button sprites win over the
		// shared defaults.
		if (this.unlockedImage == null) {
			this.unlockedImage = unlockedImage;
		}

		if (this.lockedImage == null) {
			this.lockedImage = lockedImage;
		}

		if (this.lockedPressedImage == null) {
			this.lockedPressedImage = lockedPressedImage;
		}

		if (this.starOn == null) {
			this.starOn = starOn;
		}

		if (this.starOff == null) {
			this.starOff = starOff;
		}
	}
	
	public void SetLocked(bool isLocked = true)
	{
		this.isLocked = isLocked;
		if (isLocked) {
			button.image.sprite = lockedImage;
			SpriteState pressed = new SpriteState();
			pressed.pressedSprite = lockedPressedImage;
			button.spriteState = pressed;
			title.SetActive(false);
			button.interactable = false;

			for (int i = 0; i < stars.Length; i++) {
				stars[i].enabled = false;
			}
		}
		else {
			button.interactable = true;
			button.image.sprite = unlockedImage;
			title.SetActive(true);

			for (int i = 0; i < stars.Length; i++) {
				stars[i].enabled = true;
				stars[i].sprite = starOff;
			}
		}
	}

	public bool IsLocked {
		get {
			return isLocked;
		}
	}

	public void SetStars(int starNum)
	{
		if (starNum <= 0) return;

		// Turns on the first starNum stars and leaves the rest as they are; with 3 stars, a
		// starNum of 5 lights all 3.
		for (int i = 0; i < starNum; i++) {
			if (i < stars.Length) {
				stars[i].sprite = starOn;
			}
		
		}
	}

	public void ShowStar(bool isShow)
	{
		for (int i = 0; i < stars.Length; i++) {

			stars[i].enabled = isShow;
		}
	}

	public Button GetButton()
	{
		return button;
	}
}
