/*
 * Plays the splash sound, reports a splash-shown tracking event, waits delayToMainMenu real
 * seconds, then loads either the Tutorial or the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SplashController : MonoBehaviour
{
    public float delayToMainMenu = 6.0f;
    IEnumerator Start()
    {
        //call start
        SoundManager.Instance.PlaySoundSplash();

        // Exceptions from tracking are swallowed, so a tracking failure never blocks the scene
        // change below.
        try
        {
            OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_SHOW_SPLASH);
        }
        catch (System.Exception)
        {
        }
        //wait
        yield return new WaitForSecondsRealtime(delayToMainMenu);
        // A first open needs the intro unpassed and zero completed levels and stages. For example,
        // intro passed with level 0 and stage 0 still goes to MainMenu.
        bool isFirstOpen = !PlayerPrefsManager.IsPassIntro() && PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0;
        //Load Main menu
        LoadingController.instance.Loading(isFirstOpen ? "Tutorial" : "MainMenu");
    }
}
