// Stand-in for the Facebook SDK: per-run state (init, login, request ids) on a hidden object, so EngineLoop.Reset starts afresh (not the real SDK).
using UnityEngine;

namespace Facebook.Unity
{
    // stand-in only
    internal class FacebookRunState : MonoBehaviour
    {
        static FacebookRunState current;

        internal bool initialized;
        internal AccessToken accessToken;
        internal int lastId;

        internal static FacebookRunState Current
        {
            get
            {
                if (current == null)
                {
                    GameObject go = new GameObject("FacebookStandIn");
                    Object.DontDestroyOnLoad(go);
                    current = go.AddComponent<FacebookRunState>();
                }
                return current;
            }
        }
    }
}
