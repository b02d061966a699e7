/*
 * Spins the loading icons while this object is enabled. A coroutine advances every
 * RotateGameObject by fixedDeltatime after each wait of that length, and disabling the object
 * stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TestLoading : MonoBehaviour {
	public Image logoImage;
	public Sprite[] logoSprites;
	public RotateGameObject[] loadingSprites;
	public float fixedDeltatime = 0.001f;
	public float rotatingSpeed = 0.1f;

	public void InitLogo(int level){
	}

	void OnEnable(){

		StartCoroutine(LoadingGUI());
	}

	IEnumerator LoadingGUI(){
		while (true) {
	
			foreach (RotateGameObject obj in loadingSprites) {
				obj.RotateManually (fixedDeltatime);
			}
			yield return new WaitForSeconds (fixedDeltatime);
		}
	}
	void OnDisable(){
		StopAllCoroutines ();
	}
}
