/*
 * The mini-game HUD. It shows the enemy and gold counts from ScoreManager, counts gold up with a
 * one-second tween, and draws the countdown clock against the main mission's required time. It
 * opens the result, intro and reward panels by activating their objects. Start waits for the end
 * of the first frame so that other objects' Start methods, including the one that picks the main
 * mission, have already run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace KnockerGame
{

    public class UIController : InstanceManager<UIController>
    {

        public TextMeshProUGUI enemyScoreText;
        public TextMeshProUGUI goldScoreText;
        public TextMeshProUGUI clockText;

        public Animator goldUIAnimator;
        public Animator enemyUIAnimator;

        public WinLoseDialog _winLoseDialog;

        public WinLoseDialog WinLoseDialog
        {
            get
            {
                return _winLoseDialog;
            }

            set
            {
                _winLoseDialog = value;
            }
        }

        public UnityEngine.UI.Image clockProgress;

        /// <summary>
        /// Stays 0 until Start reads the mission; SetClockSeconds does nothing while it is 0 or
        /// less.
        /// </summary>
        private float maxSeconds = 0;

        public UnityEngine.UI.Button btnPause;

        public IntroPanel introPanel;
        public RewardPanel rewardPanel;

        public RewardPanel RewardPanel
        {
            get
            {
                return rewardPanel;
            }

            set
            {
                rewardPanel = value;
            }
        }

        public IntroPanel IntroPanel
        {
            get
            {
                return introPanel;
            }

            set
            {
                introPanel = value;
            }
        }

        /// <summary>
        /// The last value the gold tween displayed. It is used as the start of the next tween, so
        /// the count continues from what is on screen.
        /// </summary>
        private int shownGold;

        IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            SetEnemyScoreText(0);
            SetGoldScoreText(0);
            if (InstanceManager<ScoreManager>.Instance != null)
            {
                InstanceManager<ScoreManager>.Instance.OnPointChanged += OnPointChanged;
            }

            // Needs GameManager.Instance.mainMission to be set by now.
            maxSeconds = GameManager.Instance.mainMission.requiredTime;

            SetClockSeconds(0);

            if (WinLoseDialog.gameObject.activeInHierarchy)
            {
                WinLoseDialog.gameObject.SetActive(false);

            }

            btnPause.onClick.AddListener(() =>
            {
                // Only pauses; nothing in this class unpauses.
                GameManager.Instance.Pause(true);
            });



        }

        void OnPointChanged(Point p)
        {
            // The enemy count is clamped at zero before display; gold is shown as is.
            SetEnemyScoreText(Mathf.Max(p.enemyNumber, 0));
            SetGoldScoreText(p.goldNumber);

        }

        public void SetEnemyScoreText(int value)
        {
            enemyScoreText.text = value.ToString("N0");
            if (value == 0) return;

            // The glow animation plays only for non-zero values, so the reset to 0 at start stays
            // quiet.
            enemyUIAnimator.Play("UI_enemy_glow");
        }

        public void SetGoldScoreText(int value)
        {
            // Tweens from the last shown value to the new one over 1 second.
            StartCoroutine(IncreaseGold(shownGold, value, 1));
            if (value == 0) return;

            goldUIAnimator.Play("UI_gold_glow");
        }

        IEnumerator IncreaseGold(int oldValue, int value, float duration)
        {
            // Sets DOTween's global default, which affects every tween created afterwards.
            DOTween.defaultAutoKill = true;
            int val = oldValue;
            DOTween.To(() => val, x => val = x, value, duration)
                .OnUpdate(() =>
                {
                    shownGold = val;
                    goldScoreText.text = val.ToString("N0");
                })
                .OnComplete(() =>
                {
                    goldScoreText.text = value.ToString("N0");

                });


            // After the tween's duration the gold animator returns to its Default state, ending
            // the glow.
            yield return new WaitForSeconds(duration);
            goldUIAnimator.Play("Default");

        }

        public void SetClockSeconds(float value)
        {
            if (maxSeconds <= 0) return;

            // With maxSeconds 60 and value 15, timeLeftRatio is 0.75, the text shows 45, and the fill
            // is (9 + 1) / 14 ≈ 0.71. The fill runs from 13/14 at start down to 1/14 once time is
            // up, because timeLeftRatio is floored at 0.
            float timeLeftRatio = Mathf.Max((maxSeconds - value) / maxSeconds, 0);
            clockText.text = ((int)(maxSeconds - value)).ToString();


            clockProgress.fillAmount = ((12 * timeLeftRatio) + 1) / 14;
        }

        Color GetColorFromRate(Color color1, Color color2, float rate)
        {
            return Color.Lerp(color1, color2, rate);
        }

        public WinLoseDialog ShowWinLoseDialog()
        {
            if (!WinLoseDialog.gameObject.activeInHierarchy)
            {
                WinLoseDialog.gameObject.SetActive(true);
            }
            // Each Show method activates the object only if needed and returns its component.
            return WinLoseDialog.GetComponent<WinLoseDialog>();
        }

        public IntroPanel ShowIntroPanel()
        {
            if (!IntroPanel.gameObject.activeInHierarchy)
            {
                IntroPanel.gameObject.SetActive(true);
            }
            return IntroPanel.GetComponent<IntroPanel>();
        }

        public RewardPanel ShowRewardPanel()
        {
            if (!RewardPanel.gameObject.activeInHierarchy)
            {
                RewardPanel.gameObject.SetActive(true);
            }
            return RewardPanel.GetComponent<RewardPanel>();
        }
    }
}
