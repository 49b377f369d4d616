using System;

namespace Jalnovik.ComponentModel.Blazor;

/// <summary>
/// Marks a component that renders an element carrying its <c>Id</c> parameter.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class DomIdParametersAttribute : Attribute
{
}
