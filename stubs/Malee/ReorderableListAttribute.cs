// Stand-in for the Malee reorderable list: ReorderableList inspector attribute, does nothing (not the real library).
using UnityEngine;

namespace Malee
{
    public class ReorderableListAttribute : PropertyAttribute
    {
    }
}
