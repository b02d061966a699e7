// Stand-in for the Firebase SDK: per-run state (the database tree) on a hidden object, so EngineLoop.Reset starts afresh (not the real SDK).
using UnityEngine;

namespace Firebase
{
    // stand-in only
    internal class FirebaseRunState : MonoBehaviour
    {
        static FirebaseRunState current;

        internal Firebase.Database.FirebaseDatabase database;

        internal static FirebaseRunState Current
        {
            get
            {
                if (current == null)
                {
                    GameObject go = new GameObject("FirebaseStandIn");
                    Object.DontDestroyOnLoad(go);
                    current = go.AddComponent<FirebaseRunState>();
                }
                return current;
            }
        }
    }
}
