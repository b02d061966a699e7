// Stand-in for the Unity engine: UnityEngine.UI.MaskableGraphic (not the real engine).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
