/*
 * Keeps the missions list, and when nothing is assigned it collects Mission components from its
 * children on Awake in hierarchy order, which fixes the mode-to-index mapping.
 */
using UnityEngine;

namespace KnockerGame
{
    public class MissionManager : InstanceManager<MissionManager>
    {
        public Mission[] missions;

        protected override void Awake()
        {
            base.Awake();
            if (missions == null || missions.Length == 0)
            {
                missions = GetComponentsInChildren<Mission>();
            }
        }
    }
}
