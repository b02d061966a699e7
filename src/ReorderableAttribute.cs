/*
 * Inspector attribute with add, delete, order and box toggles, all true by default.
 */
using UnityEngine;

public class ReorderableAttribute : PropertyAttribute
{
    public bool showAdd = true;
    public bool showDelete = true;
    public bool showOrder = true;
    public bool showBox = true;

}
