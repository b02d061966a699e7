/*
 * A result dialog that shows the gold and enemy counts. Its Done button only deactivates it, and
 * Panel.OnDisable then runs whatever OnBecameInvisible callback the game manager assigned.
 */
using UnityEngine;
using TMPro;

namespace KnockerGame
{
    public class WinLoseDialog : Panel
    {

        public TextMeshProUGUI zombieCountText;
        public TextMeshProUGUI coinText;
        public UnityEngine.UI.Button btnDone;

        private string successTitle = "SUCCESS";
        private string failedTitle = "FAILED";

        protected override void OnEnable()
        {
            base.OnEnable();
            // The listener is added on enable and removed on disable, so showing the dialog again
            // never stacks handlers.
            btnDone.onClick.AddListener(OnClickedBtnDone);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btnDone.onClick.RemoveListener(OnClickedBtnDone);
        }

        void OnClickedBtnDone()
        {
            gameObject.SetActive(false);
        }

        public void SetZombieCountText(int value)
        {
            zombieCountText.text = value.ToString();
        }

        public void SetCoinText(int value)
        {
            coinText.text = value.ToString();
        }


    }
}
