/*
 * Defines two inspector attributes. Each names a source field that decides whether the tagged
 * field, class, struct or property is shown. ConditionalEnumHideAttribute adds one or two integer
 * enum values to compare against. ConditionalHideAttribute adds flags for hiding and for inverting
 * the condition. Both types only store these settings and hold no logic of their own.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field
                       | System.AttributeTargets.Class
                       | System.AttributeTargets.Struct
                       | System.AttributeTargets.Property, Inherited = true)]
public class ConditionalEnumHideAttribute : PropertyAttribute
{
    public string ConditionalSourceField = "";
    public int EnumValue1;
    public int EnumValue2;
    public bool HideInInspector;
    public bool Inverse;

    /// <summary>
    /// The single-value form writes the same number into EnumValue1 and EnumValue2, so a comparison
    /// against either field sees one value. HideInInspector defaults to true here.
    /// </summary>
    public ConditionalEnumHideAttribute(string conditionalSourceField, int enumValue1, bool IsHideInInspector = true)
    {
        ConditionalSourceField = conditionalSourceField;
        EnumValue1 = enumValue1;
        EnumValue2 = enumValue1;
        HideInInspector = IsHideInInspector;
    }

    /// <summary>
    /// The two-value form leaves HideInInspector and Inverse at their default false.
    /// </summary>
    public ConditionalEnumHideAttribute(string conditionalSourceField, int enumValue1, int enumValue2)
    {
        ConditionalSourceField = conditionalSourceField;
        EnumValue1 = enumValue1;
        EnumValue2 = enumValue2;
    }
}

[System.AttributeUsage(System.AttributeTargets.Field
                       | System.AttributeTargets.Class
                       | System.AttributeTargets.Struct
                       | System.AttributeTargets.Property, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public string ConditionalSourceField = "";
    /// <summary>
    /// No constructor sets this field, so it stays empty unless the attribute usage assigns it as a
    /// named argument.
    /// </summary>
    public string ConditionalSourceField2 = "";
    public bool HideInInspector = false;

    public bool Inverse = false;

    public ConditionalHideAttribute(string conditionalSourceField)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = false;
        Inverse = false;
    }
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = inverse;
    }

    /// <summary>
    /// With no argument given, the source field is set to an empty string and HideInInspector stays
    /// false.
    /// </summary>
    public ConditionalHideAttribute(bool hideInInspector = false)
    {
        ConditionalSourceField = string.Empty;
        HideInInspector = hideInInspector;
        Inverse = false;
    }
}
