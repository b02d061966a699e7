/*
 * Finds an attribute on an enum member by reflecting on the member's field.
 */
using System;
using System.Linq;
using System.Reflection;

public static class EnumExtensions
{
    public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
    {
        var enumType = value.GetType();
        // GetName returns null for a value that matches no named member, and GetField then throws;
        // SingleOrDefault gives null when no attribute of that type is present.
        var name = System.Enum.GetName(enumType, value);
        return enumType.GetField(name).GetCustomAttributes(false).OfType<TAttribute>().SingleOrDefault();
    }
}
