// Stand-in for the Unity engine: UnityEngine.UI.Image (not the real engine).
namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps only a sprite and a fill amount clamped to 0..1.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }
}
