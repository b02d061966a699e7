using Spine.Unity;
using UnityEngine;

/// <summary>
/// The lock over a stage on the map. It stays only while the stage is locked; a stage opens once
/// every stage before it is finished.
/// </summary>
public class StageLockAnimation : MonoBehaviour
{
    public int stage;
    public SkeletonGraphic skeletonGraphic;
    public string idleAnimation = "idle";
    public string[] randomIdleAnimations;

    void Start()
    {
        bool isLocked = stage - 1 > PlayerPrefsManager.GetCompletedStage();
        gameObject.SetActive(isLocked);
    }

    public void PlayRandomIdle()
    {
        string animationName = randomIdleAnimations[Random.Range(0, randomIdleAnimations.Length)];
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, false);
        skeletonGraphic.AnimationState.AddAnimation(0, idleAnimation, true, 0f);
    }
}
