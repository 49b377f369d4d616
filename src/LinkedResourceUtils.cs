using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

internal static class LinkedResourceUtils
{
    public static string GetLinkedResource(this Enum enumValue)
    {
        var attribute = enumValue.GetAttributeOfType<LinkedResourceAttribute>();

        // An enum member without the attribute yields an empty string, never null.
        return attribute == null ? string.Empty : attribute.LinkedResource;
    }

    [return: MaybeNull]
    private static T GetAttributeOfType<T>(this Enum enumValue)
      where T : Attribute
    {
        var type = enumValue.GetType();
        // A value that matches no named member, such as a combined flags value, makes the lookup
        // return an empty array, so it yields no attribute.
        var memInfo = type.GetMember(enumValue.ToString());
        var attribute = memInfo.FirstOrDefault()?.GetCustomAttributes<T>(false);

        return attribute?.FirstOrDefault();
    }
}
