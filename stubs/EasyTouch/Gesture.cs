// Stand-in for EasyTouch: HedgehogTeam.EasyTouch.Gesture (what one finger does in one frame, and what lies under it) (not the real library).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type = EasyTouch.EvtType.None;
        public int fingerIndex = -1;
        public Vector2 position;
        public GameObject pickedObject;
        public GameObject pickedUIElement;

        public GameObject GetCurrentPickedObject(bool isTwoFinger = false)
        {
            return EasyTouchRunner.PickObject(position);
        }
    }
}
