using System;

namespace Jalnovik.ComponentModel.Blazor;

/// <summary>
/// Marks a component whose wrapper style is built from its size and spacing parameters.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class InlineStyleParametersAttribute : Attribute
{
}
