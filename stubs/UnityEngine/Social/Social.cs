// Stand-in for the Unity engine: Social (not the real engine). The local player signs in at once;
// there is no network, so a score report succeeds whenever the player is signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalPlayer player = new LocalPlayer();

        public static ILocalUser localUser
        {
            get { return player; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(player.authenticated);
            }
        }

        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
