/*
 * Plays the Spine reveal of a daily bonus and credits it. ShowReward queues start, normal, open
 * and a looping open4ever on track 1. When open begins, one coroutine shows the icon and text and
 * adds the coins. Another waits three seconds, hides the reward and queues close and end. All
 * waits use real time.
 */
using System.Collections;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusAnim : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI reward;
    public SkeletonGraphic dailyBonusOpenAnim;
    public TopBarMenu topBarMenu;
    [SpineAnimation] public string animationStart;
    [SpineAnimation] public string animationNormal;
    [SpineAnimation] public string animationOpen;
    [SpineAnimation] public string animationOpen4ever;
    [SpineAnimation] public string animationClose;
    [SpineAnimation] public string animationEnd;

    /// <summary>
    /// Guards the Start handler, so the reward coroutines launch only once per ShowReward, even if
    /// open starts again.
    /// </summary>
    private bool isRewarded = false;

    /// <summary>
    /// The Start handler of the latest ShowReward; the next ShowReward removes it before adding its own.
    /// </summary>
    private Spine.AnimationState.TrackEntryDelegate onOpenStarted;

    public void ShowReward(Sprite sprite, OpCoin opCoin)
    {
        isRewarded = false;
        gameObject.SetActive(true);
        // Clearing the tracks first makes the queued sequence begin at animationStart instead of
        // after whatever was still playing.
        dailyBonusOpenAnim.AnimationState.ClearTracks();
        dailyBonusOpenAnim.AnimationState.SetAnimation(1, animationStart, false);
        dailyBonusOpenAnim.AnimationState.AddAnimation(1, animationNormal, false, 0);
        dailyBonusOpenAnim.AnimationState.AddAnimation(1, animationOpen, false, 0);
        dailyBonusOpenAnim.AnimationState.AddAnimation(1, animationOpen4ever, true, 0);
        // Start fires for every queued entry, so the handler checks the name and acts only on
        // animationOpen.
        dailyBonusOpenAnim.AnimationState.Start -= onOpenStarted;
        onOpenStarted = delegate(TrackEntry entry)
        {
            if (!animationOpen.Equals(entry.Animation.Name) || isRewarded)
            {
                return;
            }

            isRewarded = true;
            StartCoroutine(PlayShowRewardAnim(sprite, opCoin));
            StartCoroutine(RewardEnd());
        };
        dailyBonusOpenAnim.AnimationState.Start += onOpenStarted;
    }

    private IEnumerator PlayShowRewardAnim(Sprite sprite, OpCoin opCoin)
    {
        icon.sprite = sprite;
        var rewardTxt = string.Empty;
        // Text choice: ruby 0 and gold 500 gives "+500 golds"; gold 0 and ruby 10 gives "+10
        // rubies"; when both are positive, the text uses two lines.
        if (opCoin.ruby <= 0)
        {
            rewardTxt = $"+{opCoin.gold} golds";
        }
        else if (opCoin.gold <= 0)
        {
            rewardTxt = $"+{opCoin.ruby} rubies";
        }
        else
        {
            rewardTxt = string.Format("+{0} golds\n+{1} rubies", opCoin.gold, opCoin.ruby);
        }

        reward.text = rewardTxt;
        Animator anim = GetComponent<Animator>();
        if (anim == null)
        {
            MoneySystem.Instance.AddOpCoin(opCoin);
            yield break;
        }

        // The coins are added about 1 s after open starts, which is 0.5 s after show_reward
        // begins.
        yield return new WaitForSecondsRealtime(.5f);
        anim.Play("show_reward");
        yield return new WaitForSecondsRealtime(.5f);
        MoneySystem.Instance.AddOpCoin(opCoin);
    }

    private IEnumerator RewardEnd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.Play("hide_reward");
            yield return new WaitForSecondsRealtime(.5f);
        }

        dailyBonusOpenAnim.AnimationState.SetAnimation(1, animationClose, false);
        dailyBonusOpenAnim.AnimationState.AddAnimation(1, animationEnd, false, 0);
    }

    public void StopAllAnimations()
    {
        if (dailyBonusOpenAnim == null || dailyBonusOpenAnim.AnimationState == null) return;
        dailyBonusOpenAnim.AnimationState.ClearTracks();
        gameObject.SetActive(false);
    }
}
