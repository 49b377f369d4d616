using System;

/// <summary>
/// An attribute used to join an enumerated value to an external URL, if
/// needed by your application.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
internal class LinkedResourceAttribute : Attribute
{
    /// <summary>
    /// Create a new instance of <see cref="LinkedResourceAttribute"/>
    /// </summary>
    public LinkedResourceAttribute() : this(string.Empty)
    {
    }

    /// <summary>
    /// Create a new, populated instance of <see cref="LinkedResourceAttribute"/>.
    /// </summary>
    /// <param name="linkedResource">A URL to be joined to an enumerated value</param>
    public LinkedResourceAttribute(string linkedResource)
    {
        // The parameterless constructor passes an empty string, so Default holds an empty link.
        LinkedResourceValue = linkedResource;
    }

    /// <summary>
    /// Gets the current linked resource.
    /// </summary>
    public virtual string LinkedResource => LinkedResourceValue;

    /// <summary>
    /// Gets the linked resource.
    /// </summary>
    protected string LinkedResourceValue { get; set; }

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // Links compare ordinally, so two attributes with the same URL in different letter case
        // are not equal.
        return (obj is LinkedResourceAttribute attribute)
          && string.Equals(attribute.LinkedResource, LinkedResource, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override int GetHashCode() => LinkedResource?.GetHashCode(StringComparison.Ordinal) ?? 0;

    /// <inheritdoc/>
    public override bool IsDefaultAttribute() => Equals(Default);

    /// <summary>
    /// Contains the default <see cref="LinkedResourceAttribute"/> to apply to all enum values that
    /// do not have a specific usage attribute applied.
    /// </summary>
    public static readonly LinkedResourceAttribute Default = new();
}
