// Stand-in for the Firebase SDK: Firebase.Messaging's hidden runner, which holds this run's registration token and
// hands it to the token handlers on the next frame (not the real SDK).
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    // stand-in only
    internal sealed class MessagingRunner : StandInRunner<MessagingRunner>
    {
        string token;

        internal string Token
        {
            get
            {
                if (token == null)
                    token = Guid.NewGuid().ToString("N");
                return token;
            }
        }
    }
}
