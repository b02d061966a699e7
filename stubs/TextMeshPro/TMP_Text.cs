// Stand-in for TextMesh Pro: TMP_Text, TextMeshProUGUI, TextMeshPro and TMP_TextInfo (not the real library).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public bool enableWordWrapping
        {
            get { return m_enableWordWrapping; }
            set { m_enableWordWrapping = value; }
        }

        public int maxVisibleCharacters
        {
            get { return m_maxVisibleCharacters; }
            set { m_maxVisibleCharacters = value; }
        }

        // the layout is made on demand from the current text (rich-text tags are not characters)
        public TMP_TextInfo textInfo
        {
            get { return new TMP_TextInfo { characterCount = string.IsNullOrEmpty(m_text) ? 0 : Regex.Replace(m_text, "<[^<>]*>", "").Length }; }
        }

        /// <summary>
        /// Empty in this stub, while TextMesh Pro rebuilds the mesh and textInfo here; instead
        /// textInfo is rebuilt on every read, counting the text with anything in angle brackets
        /// dropped.
        /// </summary>
        public void ForceMeshUpdate()
        {
        }
    }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        [SerializeField] int m_sortingOrder;

        public int sortingOrder
        {
            get { return m_sortingOrder; }
            set { m_sortingOrder = value; }
        }

        public int sortingLayerID { get; set; }
    }
}
