/*
 * A gift-box choice screen. Awake fills each box with a spawned gift picked by random index and
 * wires each box button. Choosing a box opens it, vibrates the others, records its reward as
 * current and disables every button. When the chosen gift's fade ends, the other boxes open too,
 * and after intervalDelayPanelDisappear the panel hides and loads the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    public class RewardPanel : Panel
    {

        [HideInInspector]
        public GameObject[] giftPrefabs;

        public GiftBox[] boxes;

        /// <summary>
        /// Each box gets its own random delay between x and y.
        /// </summary>
        public Vector2 intervalDelayVibrating;

        public float intervalDelayPanelDisappear = 3f;

        protected void Awake()
        {
            giftPrefabs = InstanceManager<RewardManager>.Instance.giftPrefabs;

            if (boxes == null || boxes.Length == 0)
            {
                boxes = GetComponentsInChildren<GiftBox>();
            }

            // The list must have at least boxes.Length entries, each a valid index into
            // giftPrefabs.
            List<int> indexList = RandomUtilities.GetIndexList(boxes.Length, giftPrefabs.Length, 0);
            foreach (var index in indexList)
            {
                Debug.Log("index: " + index);
            }

            for (int i = 0; i < boxes.Length; i++)
            {
                GameObject obj = SpawnerManager.Instance.Instantiate(giftPrefabs[indexList[i]]);
                boxes[i].Reward = obj.GetComponent<Reward>();

                boxes[i].intervalDelayVibrating = Random.Range(intervalDelayVibrating.x, intervalDelayVibrating.y);

                Button btnGitf = boxes[i].btnGift;

                // btnGitf is declared inside the loop, so each lambda captures its own box's
                // button.
                btnGitf.onClick.AddListener(() => HandleBtnGift(btnGitf));


            }
        }

        void HandleBtnGift(Button button)
        {
            foreach (var box in boxes)
            {
                if (box.btnGift != button)
                {
                    box.PlayNormalVibrateLoop();
                }
                else
                {
                    box.OpenGiftYes();
                    // Only the chosen reward is subscribed, so only its fade-out triggers the
                    // reveal of the others.
                    box.Reward.OnDisappearingFinished += OnSelectedGiftDisappearingFinished;

                    InstanceManager<RewardManager>.Instance.CurrentReward = box.Reward;

                }
                // Every button is disabled, so only one choice can be made.
                box.btnGift.enabled = false;
            }

        }

        void OnSelectedGiftDisappearingFinished(Reward reward)
        {
            StartCoroutine(_OnSelectedGiftDisappearingFinished(reward));
        }

        IEnumerator _OnSelectedGiftDisappearingFinished(Reward reward)
        {
            foreach (var box in boxes)
            {
                if (box.Reward != reward)
                {
                    // Reveals the gifts that were not chosen.
                    box.OpenGiftNo();
                }
            }
            yield return new WaitForSeconds(intervalDelayPanelDisappear);
            Finish();
        }

        void Finish()
        {
            // Deactivating runs OnDisable, which fires OnBecameInvisible and clears the box
            // buttons before the scene loads.
            gameObject.SetActive(false);
            PlayerPrefsManager.SetLastHalloweenPlay(TimeUtilities.GetTotalSeconds2017());
            SceneLoader.Load("MainMenu", true);
        }

        IEnumerator ShowOtherGift(GiftBox box)
        {
            box.PlayNormalVibrateLoop();
            Debug.Log("Play normal vibrate anim");
            yield return new WaitForSeconds(1);


        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            foreach (var box in boxes)
            {
                Button btnGift = box.GetComponentInChildren<Button>();
                if (btnGift != null)
                {
                    // Drops the click handlers of each box's first child button when the panel is
                    // hidden. Awake, which added them, does not run again on a later enable.
                    btnGift.onClick = null;
                }

            }
        }

    }
}
