/*
 * Finds the custom attribute of a requested type on an enum member by reflecting over that
 * member's field.
 */
using System.Reflection;
using System.Linq;
using System;

namespace PeldaTro
{

    public static class EnumExtensions
    {

        // Get the TAttribute custom attribute of an enum value
        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);
            // SingleOrDefault returns null when the member has no such attribute and throws when
            // it has more than one.
            return type.GetField(name)
                .GetCustomAttributes(false)
                .OfType<TAttribute>()
                .SingleOrDefault();
        }


    }

}
