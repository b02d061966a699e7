// Stand-in for the Unity engine: WWW; there is no network, so every request is done at once with an error (not the real engine).
namespace UnityEngine
{
    public class WWW
    {
        private readonly string m_Url;

        public WWW(string url)
        {
            m_Url = url;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return true; } }
        public string error { get { return "no network"; } }
        public Texture2D texture { get { return null; } }
    }
}
