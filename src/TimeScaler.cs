/*
 * Provides editor buttons for testing: toggling game speed, turning on player god mode and
 * stopping all waves.
 */
using UnityEngine;

public class TimeScaler : MonoBehaviour {

    bool toggle;
    public float maxTimeScale = 10;
    public float minTimeScale = 1;

    [EditorButton()]
    public void ToggleFast()
    {
        // toggle starts false, so the first press sets maxTimeScale and the next sets
        // minTimeScale.
        Time.timeScale = (toggle ? minTimeScale : maxTimeScale);
        toggle = !toggle;
    }

	[EditorButton()]
	public void SetGodMode()
	{
		Finder.Instance.playerController.SetActiveGodMod(true);
	}

	[EditorButton()]
	public void KillZombies()
	{
		Finder.Instance.gamePlayerManager.StopAllWaves();
	}
}
