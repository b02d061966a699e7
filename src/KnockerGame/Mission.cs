/*
 * A base for missions whose state the game manager polls; requiredTime also sets the HUD clock
 * limit.
 */
using UnityEngine;


namespace KnockerGame
{
    public abstract class Mission : MonoBehaviour
    {
        public string id;
        public string description;
        public int requiredTime;

        public abstract MISSION_STATE GetState();
    }
}
