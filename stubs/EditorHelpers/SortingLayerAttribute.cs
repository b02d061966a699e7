// Stand-in for an editor-only helper: UnityEditorHelper.SortingLayer inspector attribute, does nothing (not the real helper).
using UnityEngine;

namespace UnityEditorHelper
{
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
