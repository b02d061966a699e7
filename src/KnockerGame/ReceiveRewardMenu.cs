/*
 * On Start, collects the first Button found under each gift armature and gives each one a listener
 * that writes a debug log message.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace KnockerGame
{
    public class ReceiveRewardMenu : MonoBehaviour
    {
        public UnityArmatureComponent avatar;
        public UnityArmatureComponent[] gifts;

        /// <summary>
        /// Holds one entry per gift, in the same order as gifts.
        /// </summary>
        private List<Button> buttonList;

        void Start()
        {
            buttonList = new List<Button>();
            foreach (var gift in gifts)
            {
                Button button = gift.GetComponentInChildren<Button>();

                buttonList.Add(button);
            }

            foreach (var btn in buttonList)
            {
                btn.onClick.AddListener(() => { Debug.Log("Click gift button"); });
            }
        }

        void Update()
        {

        }
    }

}
