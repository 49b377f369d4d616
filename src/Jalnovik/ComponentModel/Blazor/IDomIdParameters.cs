namespace Jalnovik.ComponentModel.Blazor;

/// <summary>
/// A component whose rendered element carries this id in the DOM.
/// </summary>
public interface IDomIdParameters
{
    string Id { get; set; }
}
