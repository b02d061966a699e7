// Stand-in for the Unity engine: GUILayout and GUIStyle; nothing is drawn (not the real engine).
namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public static class GUILayout
    {
        public static void Space(float pixels)
        {
        }
    }
}
