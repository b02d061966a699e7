/*
 * Two empty Unity PropertyAttribute markers for tagging fields; neither holds data.
 */
using UnityEngine;
namespace UnityEditorHelper
{
    public class LayerAttribute : PropertyAttribute { }
}
/// <summary>
/// Declared in the global namespace, not in UnityEditorHelper.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute { }
