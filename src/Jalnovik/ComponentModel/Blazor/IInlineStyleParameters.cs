namespace Jalnovik.ComponentModel.Blazor;

/// <summary>
/// A component that builds its wrapper's inline style from its parameters.
/// </summary>
public interface IInlineStyleParameters
{
    string GenerateInlineStyle();
}
