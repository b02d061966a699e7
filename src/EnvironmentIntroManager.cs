/*
 * Introduces the special environment of the current wave once per environment type. It finds the
 * scene's WaveRoot, looks up the description for that type and shows it in a dialog. It then
 * stores a visit flag in player prefs and either runs the linked tutorial or calls OnFinished. A
 * missing WaveRoot or a Normal environment goes straight to OnFinished. Start also hides the
 * vision item while Darkest has not yet been introduced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class EnvironmentIntro {
    [TextArea(3, 10)]
    public string description;
    public EnvironmentType type;
    public TUT_TYPE tut;
}

public class EnvironmentIntroManager : InstanceManager<EnvironmentIntroManager> {
    public System.Action OnFinished { get; set; }
    public List<EnvironmentIntro> environmentIntroList;
    public bool HasEnvironment {
        get {
            var waveRoot = FindObjectOfType<WaveRoot>();
            if (waveRoot)
            {
                return waveRoot.environmentType != EnvironmentType.Normal;
            }
            return false;
        }
    }

    /// <summary>
    /// Key prefix; the enum name is appended, so Darkest is stored under "ENVI_VISIT_COUNT"
    /// followed by "Darkest", and each type gets its own flag.
    /// </summary>
    const string enviVisitCount = "ENVI_VISIT_COUNT";
    /// <summary>
    /// Reads true whenever there is nothing to introduce. The private setter writes 1 or 0 under
    /// the current type's key and does nothing for Normal or a missing WaveRoot.
    /// </summary>
    public bool IsNotExistOrAlreadyIntroduced
    {
        get
        {
            var waveRoot = FindObjectOfType<WaveRoot>();
            if (waveRoot == null || waveRoot.environmentType == EnvironmentType.Normal)
            {
                return true;
            }
            return PlayerPrefsManager.GetInt(enviVisitCount + waveRoot.environmentType, 0) > 0;
        }
        private set
        {
            var waveRoot = FindObjectOfType<WaveRoot>();
            if (waveRoot == null || waveRoot.environmentType == EnvironmentType.Normal)
            {
                return;
            }
            PlayerPrefsManager.SetInt(enviVisitCount + waveRoot.environmentType, value ? 1 : 0);
        }
    }

    public bool IsEnviromentIntroduced(EnvironmentType type) {
        return PlayerPrefsManager.GetInt(enviVisitCount + type, 0) > 0;
    }

    public void ShowEnvironmentIntro() {
        var waveRoot = FindObjectOfType<WaveRoot>();
        if (waveRoot == null || waveRoot.environmentType == EnvironmentType.Normal)
        {
            if (OnFinished != null)
            {
                OnFinished();
            }
            return;
        }
        ShowEnvironmentIntro(waveRoot.environmentType);
    }

    private void ShowEnvironmentIntro(EnvironmentType type) {
        EnvironmentIntro intro = null;
        // Takes the first entry for the type. A type with no entry ends the intro at once through
        // OnFinished.
        foreach (var item in environmentIntroList)
        {
            if( item.type != type )
            {
                continue;
            }
            intro = item;
            break;
        }
        if( intro == null )
        {
            if (OnFinished != null)
            {
                OnFinished();
            }
            return;
        }
        InstanceManager<DialogController>.Instance.ShowDialog(intro.description, (script) =>
        {
            // The flag is stored only when the dialog callback runs. If a tutorial follows, it
            // receives OnFinished and calls it instead of this method.
            IsNotExistOrAlreadyIntroduced = true;
            if (intro.tut != TUT_TYPE.NONE)
            {
                InstanceManager<TutorialManager>.Instance.TutByType (intro.tut, OnFinished);
            }
            else if (OnFinished != null)
            {
                OnFinished();
            }
        });
    }

    IEnumerator Start() {

        // Waits in unscaled time, so a timeScale of zero does not hold this check back.
        yield return new WaitForSecondsRealtime(0.2f);
        var waveRoot = FindObjectOfType<WaveRoot>();
        if( waveRoot == null || waveRoot.environmentType == EnvironmentType.Normal )
        {
            yield break;
        }
        if(waveRoot.environmentType == EnvironmentType.Darkest && !IsEnviromentIntroduced(EnvironmentType.Darkest))
        {
            InstanceManager<ItemsVisionEnergyManager>.Instance.SetActiveVisionItem(false);
        }
    }
}
