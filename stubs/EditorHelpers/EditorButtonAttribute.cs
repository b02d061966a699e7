// Stand-in for an editor-only helper: EditorButton inspector attribute on methods, does nothing (not the real helper).
using System;

[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : Attribute
{
}
