/*
 * On enable the step listens to the first ITutLearner found among the active scene objects. A
 * report whose type matches tutType completes the step, which stores 1 under a key built from
 * tutType.
 */
using UnityEngine;

// One tutorial step. It stays on screen until the player does what it teaches (reported by an ITutLearner),
// then it is saved as learned, hides itself and calls OnCompletedTut.
public class BaseTut : MonoBehaviour
{
    public TUT_TYPE tutType;

    public System.Action OnCompletedTut;

    ITutLearner learner;

    public int CompletedStatus {
        get {
            return PlayerPrefsManager.GetInt(CompletedKey, 0);
        }
        set {
            PlayerPrefsManager.SetInt(CompletedKey, value);
        }
    }

    string CompletedKey {
        get {
            // The key ends with the enum value's name, so each tutorial type has its own saved
            // status.
            return "TUT_COMPLETED_" + tutType;
        }
    }

    protected virtual void OnEnable()
    {
        // Only active objects are searched, and only the first learner found is used; with none,
        // the step completes only through a direct CompleteTut call.
        foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour is ITutLearner)
            {
                learner = (ITutLearner)behaviour;
                learner.OnLearningCompleted += OnLearningCompleted;
                break;
            }
        }
    }

    protected virtual void OnDisable()
    {
        if (learner != null)
        {
            learner.OnLearningCompleted -= OnLearningCompleted;
            learner = null;
        }
    }

    void OnLearningCompleted(ITutLearner tutLearner, TUT_TYPE type)
    {
        if (type == tutType)
        {
            CompleteTut();
        }
    }

    protected void CompleteTut()
    {
        CompletedStatus = 1;
        // The callback is taken and cleared before hiding, so one assigned callback runs at most
        // once even if CompleteTut is called again.
        var callback = OnCompletedTut;
        OnCompletedTut = null;
        // Hiding runs OnDisable, which drops the learner subscription before the callback fires.
        gameObject.SetActive(false);

        if (callback != null)
        {
            callback();
        }
    }
}
