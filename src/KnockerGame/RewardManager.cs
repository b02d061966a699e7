/*
 * Hands out the mini-game rewards. A reward is saved as a key (a REWARD_ID) and then a value;
 * saving the value pays gold and rubies to the player at once, and both stay stored for the game.
 * Rewards carried by a hit enemy pop up here and are saved when they have faded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace KnockerGame
{
    public class RewardManager : InstanceManager<RewardManager>
    {
        const string RewardKey = "MINI_GAME_REWARD_KEY";
        const string RewardValueKey = "MINI_GAME_REWARD_VALUE";

        public GameObject[] giftPrefabs;

        private Reward currentReward;

        /// <summary>
        /// The gift the player picked; picking saves it.
        /// </summary>
        public Reward CurrentReward
        {
            get
            {
                return currentReward;
            }

            set
            {
                currentReward = value;
                if (currentReward != null)
                {
                    currentReward.Save();
                }
            }
        }

        public static void SetRewardKey(int key)
        {
            PlayerPrefs.SetInt(RewardKey, key);
        }

        public static void SetRewardValue(int value)
        {
            PlayerPrefs.SetInt(RewardValueKey, value);
            switch (PlayerPrefs.GetInt(RewardKey, REWARD_ID.NONE))
            {
                case REWARD_ID.GOLD:
                    MoneySystem.Instance.AddGolds(value);
                    break;
                case REWARD_ID.RUBY:
                    MoneySystem.Instance.AddRubys(value);
                    break;
            }
        }

        public void Reward(List<GameObject> rewards)
        {
            foreach (var rewardPrefab in rewards)
            {
                GameObject obj = SpawnerManager.Instance.Instantiate(rewardPrefab, transform, Vector3.zero);
                Reward reward = obj.GetComponent<Reward>();
                reward.OnDisappearingFinished += OnRewardDisappearingFinished;
                reward.OpenToGetGift();
            }
        }

        void OnRewardDisappearingFinished(Reward reward)
        {
            reward.OnDisappearingFinished -= OnRewardDisappearingFinished;
            reward.Save();
            if (reward.autoDespawn)
            {
                SpawnerManager.Instance.Destroy(reward.gameObject);
            }
        }
    }
}
