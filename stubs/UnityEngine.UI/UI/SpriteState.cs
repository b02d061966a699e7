// Stand-in for the Unity engine: UnityEngine.UI.SpriteState (not the real engine).
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        [SerializeField]
        private Sprite m_PressedSprite;

        public Sprite pressedSprite
        {
            get { return m_PressedSprite; }
            set { m_PressedSprite = value; }
        }
    }
}
