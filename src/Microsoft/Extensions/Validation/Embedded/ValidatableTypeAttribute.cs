using System;

namespace Microsoft.Extensions.Validation.Embedded;

/// <summary>
/// Indicates that a type should always be validated.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal sealed class ValidatableTypeAttribute : Attribute
{
}
