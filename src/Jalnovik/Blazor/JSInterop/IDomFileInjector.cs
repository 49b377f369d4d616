using System.Threading;
using System.Threading.Tasks;

namespace Jalnovik.Blazor.JSInterop;

/// <summary>
/// Adds and removes script tags in the page's head.
/// </summary>
public interface IDomFileInjector
{
    /// <summary>
    /// Adds a script tag for <paramref name="src"/> and completes once it has loaded; fails when it
    /// fails to load. A src already in the page is not added again unless
    /// <paramref name="forceReload"/> is set; with <paramref name="remove"/> the old tag goes first.
    /// </summary>
    ValueTask LoadJavaScriptFileAsync(string src, bool deferScript = false, bool asyncScript = false, bool forceReload = false, bool remove = false, CancellationToken cancellationToken = default);

    /// <summary>
    /// Removes the script tags for <paramref name="src"/> from the page.
    /// </summary>
    ValueTask UnloadJavaScriptFileAsync(string src, CancellationToken cancellationToken = default);
}
