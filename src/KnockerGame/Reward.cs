/*
 * A gift item that animates its own opening and fading and tells a listener when the fade has
 * ended. OpenToGetGift plays the show-up animation, waits intervalAppearing seconds, then
 * schedules Disappear after the same interval again. Disappear raises OnDisappearingFinished two
 * seconds after the fade starts. OpenToShowGift only shows the gift statically, and both open
 * paths disable the child button so the gift cannot be pressed again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace KnockerGame
{
    public class Reward : MonoBehaviour
    {

        public int rewardId;
        public bool autoDespawn = true;
        public float intervalAppearing = 2f;

        public event System.Action<Reward> OnDisappearingFinished;

        public void OpenToGetGift()
        {
            StartCoroutine(Execute());
        }

        public void OpenToShowGift()
        {
            GetComponent<Animator>().Play("reward_show_static");
            GetComponentInChildren<UnityEngine.UI.Button>().enabled = false;
        }

        public void Disappear()
        {
            StartCoroutine(_Disappear());
        }

        private IEnumerator _Disappear()
        {
            GetComponent<Animator>().Play("reward_fadeOut");
            yield return new WaitForSeconds(2f);

            if (OnDisappearingFinished != null)
            {
                OnDisappearingFinished(this);

            }
        }

        private IEnumerator Execute()
        {
            Debug.Log("game object name: " + gameObject.name);
            Animator animator = GetComponent<Animator>();
            GetComponentInChildren<UnityEngine.UI.Button>().enabled = false;
            animator.Play("reward_showup");
            yield return new WaitForSeconds(intervalAppearing);
            // Disappear fires intervalAppearing seconds after the wait has ended, so with the
            // default 2 the fade starts 4 seconds after opening.
            Invoke("Disappear", intervalAppearing);
        }

        /// <summary>
        /// Returns null here; a subclass can override it.
        /// </summary>
        public virtual GameObject GetReward()
        {
            return null;
        }

        void OnDisable()
        {
            // Cancels the pending Invoke of Disappear so it does not fire while the object is
            // inactive.
            CancelInvoke();
        }
        void OnDestroy()
        {
            CancelInvoke();
            // Clearing the event drops the references that listeners such as the reward panel
            // added.
            OnDisappearingFinished = null;
        }

        public virtual void Save()
        {
            RewardManager.SetRewardKey(rewardId);
        }
    }

}
