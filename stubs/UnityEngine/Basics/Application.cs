// Stand-in for the Unity engine: Application and RuntimePlatform, answering as an Android phone (not the real engine).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20,
        tvOS = 31
    }

    public static class Application
    {
        public static bool quitRequested; // stand-in only: set by Quit
        public static string lastOpenedUrl; // stand-in only: set by OpenURL

        public static event Action quitting;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.example.game"; } }

        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
            if (quitting != null)
            {
                quitting();
            }
        }

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }
    }
}
