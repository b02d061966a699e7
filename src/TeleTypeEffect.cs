/*
 * Reveals a TextMeshPro text one character at a time by raising maxVisibleCharacters on a realtime
 * timer. The coroutine runs while the object is enabled; ForceFinish shows everything at once.
 * OnFirstTimeFinished fires from whichever path first shows the whole text, then it is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TMPro;
using UnityEngine;

public class TeleTypeEffect : MonoBehaviour
{
    TMP_Text m_textMeshPro;
    public Action<TeleTypeEffect> OnFirstTimeFinished;
    public bool playOneTime = true;
    public float delayShowText = 1.0f;
    public float intervalStepCharacter = 0.05f;
    void Awake()
    {
        m_textMeshPro = GetComponent<TMP_Text>();
        m_textMeshPro.enableWordWrapping = true;
    }

    void OnEnable()
    {
        StartCoroutine(Execute());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void ForceFinish()
    {
        StopAllCoroutines();
        // characterCount covers the whole laid-out text, so this shows every character at once.
        m_textMeshPro.maxVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        if (OnFirstTimeFinished != null)
        {
            OnFirstTimeFinished(this);
            OnFirstTimeFinished = null;
        }
    }

    IEnumerator Execute()
    {
        // The short wait lets text assigned just after enabling, as DialogController does with
        // SetActive then SetMessage, be in place before ForceMeshUpdate refreshes textInfo.
        yield return new WaitForSecondsRealtime(0.1f);
        m_textMeshPro.ForceMeshUpdate();

        int totalVisibleCharacters = -1; // Cache to avoid collecting garbage in GC.
        int counter = 0;
        int visibleCount = 0;

        while (true)
        {
            if (totalVisibleCharacters <= 0)
            {
                totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
            }

            // With 5 characters, counter 0 to 5 shows 0 to 5 characters, and counter 6 wraps back
            // to 0. This restarts the reveal when playOneTime is false. With zero characters, this
            // is always 0, and the finish branch runs at once.
            visibleCount = counter % (totalVisibleCharacters + 1);

            m_textMeshPro.maxVisibleCharacters = visibleCount;
            if (visibleCount >= totalVisibleCharacters)
            {
                if (OnFirstTimeFinished != null)
                {
                    OnFirstTimeFinished(this);
                    OnFirstTimeFinished = null;
                }

                if (playOneTime)
                {
                    yield break;
                }
                yield return new WaitForSecondsRealtime(delayShowText);
            }
            counter += 1;

            yield return new WaitForSecondsRealtime(intervalStepCharacter);
            
        }
    }
}
