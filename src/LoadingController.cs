/*
 * Moves between scenes through a separate Loading scene. Loading stores the target name in a
 * static field, plays the close animation and, after its duration, loads the Loading scene. There,
 * the new controller starts an async load of the target with activation held back, and Update
 * releases it a delay after progress reaches 0.9. Other scenes, except Splash, play the
 * door-opening animation and pick a random tip; first-time players see the onboarding tip instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class LoadingController : MonoBehaviour {
	/// <summary>
	/// Static, so the name survives the switch into the Loading scene, where the new instance reads
	/// it.
	/// </summary>
	public static string targetScene = null;

	static int tipIndex = 0;
	AsyncOperation async;
	public float closingAnimDuration   = 1.2f;
	public float openingAnimDuration   = 1.2f;
	public float delayActivation       = 2f;
	public Animator anim;
	public Image image;
	public TextMeshProUGUI message;
	public static LoadingController instance;
	[System.Serializable]
	public struct TipContent {
		public string message;
		public Sprite image;
	}
	public TipContent onboardingTip;
	public TipContent[] tipContents;
	// Use this for initialization
	
	public void Awake () {
		instance = this;
	}

	void Start () {
		if("Loading".Equals(SceneManager.GetActiveScene().name)) {
			RunLoadUI ();
			if(!string.Empty.Equals(targetScene)) {
				StartCoroutine("StartLoad");
			}
		}
		else {
			if(!"Splash".Equals(SceneManager.GetActiveScene().name))
			{
				StartCoroutine("OpenDoor");
			}
			//show random tip if this scene is not Loading Scene
			if(tipContents != null && tipContents.Length > 0) {
				// The index is static and is only re-rolled outside the Loading scene, so the
				// Loading scene shows the same tip as the scene before it.
				tipIndex = Random.Range(0, tipContents.Length);
			}
		}
		ShowTip();
	}

	IEnumerator StartLoad () {
		async = SceneManager.LoadSceneAsync (targetScene);
		// With activation disabled, Unity's async load pauses at 0.9 progress, which is the value
		// Update waits for.
		async.allowSceneActivation = false;
		yield return async;
	}
    IEnumerator OpenDoor () {

        yield return new WaitForSecondsRealtime(2f);
        anim.Play ("open");
        try
        {
            SoundManager.Instance.PlaySoundLoadingOpenDoor();
        }
        catch (System.Exception)
        {
        }

        yield return null;
	}

	void Update () {
		if (async != null && async.progress >= 0.9f) {
			// Runs on every frame once progress reaches 0.9, so several delayed calls are queued;
			// each one sets the same activation flag.
			Invoke("DelayActivation", delayActivation);
		}
	}
	void DelayActivation () {
		//activate scene
		async.allowSceneActivation = true;
	}

	public void RunLoadUI () {
		anim.Play ("loading");
	}

	void ShowTip() {
		bool pass = PlayerPrefsManager.IsPassIntro();
		bool isFirstTimePlaying = (PlayerPrefsManager.GetCompletedLevel () == 0) && (PlayerPrefsManager.GetCompletedStage () == 0);
		// The modulo keeps the saved index within the array if its length differs. With an empty
		// array, the modulo divides by zero unless the onboarding tip is chosen.
		TipContent tip = ((!pass && isFirstTimePlaying) ? onboardingTip : tipContents [ (tipIndex) % tipContents.Length ] );
		if (image != null) {
			image.gameObject.SetActive(false);
			if (tip.image != null) {
				image.gameObject.SetActive(true);
				image.sprite = tip.image;
			}
		}

		if (message != null) {
			message.gameObject.SetActive(false);
			if (!string.IsNullOrEmpty(tip.message)) {
				message.gameObject.SetActive(true);
				message.text = tip.message;
			}
		}
	}

	public void Loading(string sceneName) {
		targetScene = sceneName;
		PlayCloseAnimation();
	}
	public void LoadingWithoutClose(string sceneName) {
		targetScene = sceneName;
		Time.timeScale = 1f;
		gameObject.SetActive(true);
		OnClosed();
	}
	
	public void Closed() {
		gameObject.GetComponent<Canvas>().sortingLayerName = "Camera";
		gameObject.SetActive (true);
		anim.Play ("closed");
	}

	void PlayCloseAnimation () {
		// Invoke counts scaled time, so timeScale is reset first; at zero, OnClosed would never be
		// called.
		Time.timeScale = 1f;
		gameObject.GetComponent<Canvas>().sortingLayerName = "Camera";
		gameObject.SetActive (true);
		anim.Play ("close");
		Invoke ("OnClosed", this.closingAnimDuration);
	}
	public void Open () {
		anim.Play ("open");
	}

	public void OnOpened(){
		gameObject.SetActive(false);
	}
	public void OnClosed () {
        if (Finder.Instance != null && Finder.Instance.adsController != null)
        {
            // Clears the ad callbacks before the scene changes, so handlers from the scene being
            // left are not called afterwards.
            Finder.Instance.adsController.OnAdFailedToLoad = null;
            Finder.Instance.adsController.OnAdCompleted = null;
            Finder.Instance.adsController.OnAdStarted = null;
        }
        try
        {
            SoundManager.Instance.PlaySoundLoadingCloseDoor();
        }
        catch (System.Exception)
        {
        }

        SceneManager.LoadScene ("Loading");
    }
}
