// Stand-in for the Unity engine: UnityEngine.SocialPlatforms.ILocalUser (not the real engine).
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
