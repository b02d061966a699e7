// Stand-in for the Unity engine: ScriptableObject (not the real engine).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
