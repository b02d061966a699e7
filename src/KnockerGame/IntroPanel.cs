/*
 * An intro screen that shows the gold sub-panel or the rewards sub-panel for the current mode.
 * Either button hides the whole panel, and the base OnDisable then runs the OnBecameInvisible
 * callback.
 */
using UnityEngine;

namespace KnockerGame
{
    public class IntroPanel : Panel
    {

        public UnityEngine.UI.Button btnGoGetGold;
        public UnityEngine.UI.Button btnGoGetRewards;

        public GameObject getGoldIntroPanel;
        public GameObject getRewardsIntroPanel;

        protected override void OnEnable()
        {
            base.OnEnable();
            btnGoGetGold.onClick.AddListener(HandleBtnOK);
            btnGoGetRewards.onClick.AddListener(HandleBtnOK);

            // Reads GameManager.Instance, so the manager must have awoken before this panel is
            // enabled. A mode other than these two shows neither sub-panel.
            switch (GameManager.Instance.GameMode)
            {
                case GAME_MODE.NORMAL:
                    getGoldIntroPanel.SetActive(true);
                    break;
                case GAME_MODE.REWARD:
                    getRewardsIntroPanel.SetActive(true);
                    break;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btnGoGetGold.onClick.RemoveListener(HandleBtnOK);
            btnGoGetRewards.onClick.RemoveListener(HandleBtnOK);
        }

        void HandleBtnOK()
        {
            // Hiding the panel is the only effect; the flow continues through OnBecameInvisible.
            gameObject.SetActive(false);
        }

    }
}
