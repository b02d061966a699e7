// Stand-in for Unity Remote Settings: hidden runner that holds this run's fetched keys and
// subscribers and runs a requested fetch on the next frame (not the real service).
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal sealed class RemoteSettingsRunner : MonoBehaviour
    {
        static RemoteSettingsRunner current;

        internal RemoteSettings.UpdatedEventHandler updated;
        internal JObject values;
        int requestedFrame = -1;

        internal static RemoteSettingsRunner Current
        {
            get { return current; }
        }

        internal static RemoteSettingsRunner Get()
        {
            if (current == null)
            {
                GameObject go = new GameObject("[RemoteSettings]");
                DontDestroyOnLoad(go);
                current = go.AddComponent<RemoteSettingsRunner>();
            }
            return current;
        }

        internal void RequestFetch()
        {
            if (requestedFrame < 0)
            {
                requestedFrame = Time.frameCount;
            }
        }

        void Update()
        {
            if (requestedFrame < 0 || requestedFrame >= Time.frameCount)
            {
                return;
            }
            requestedFrame = -1;
            values = RemoteSettings.Fetch();
            if (updated != null)
            {
                updated();
            }
        }
    }
}
