/*
 * Implements the script loader over IJSRuntime by importing the library's JS module once, on the
 * first load or unload call, and then calling its loadScript or unloadScript function. Disposal
 * releases the module only if an import was started, so an injector that was never used imports
 * nothing just to dispose it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Jalnovik.Blazor.JSInterop;

/// <summary>
/// Implements IDomFileInjector over IJSRuntime, through the library's JS interop module. The module
/// is disposed with this instance.
/// </summary>
public class DomFileInjector : IDomFileInjector, IAsyncDisposable
{
    /// <summary>
    /// Holds the single import task that every call shares. A faulted task stays cached in the
    /// Lazy, so later calls see the same failure.
    /// </summary>
    private readonly Lazy<Task<IJSObjectReference>> jsModuleTask;

    public DomFileInjector(IJSRuntime jsRuntime)
    {
        // The path uses the assembly name of the runtime type. A subclass in another assembly
        // would therefore resolve under that assembly's static assets.
        jsModuleTask = new Lazy<Task<IJSObjectReference>>(() =>
            jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/" + GetType().Assembly.GetName().Name + "/dist/js/JSInteropAdapter.bundle.js").AsTask());
    }

    public async ValueTask LoadJavaScriptFileAsync(string src, bool deferScript = false, bool asyncScript = false, bool forceReload = false, bool remove = false, CancellationToken cancellationToken = default)
    {
        var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
        // The type is always text/javascript here. The four flags pass through in the order defer,
        // async, forceReload, remove.
        await jsModule.InvokeVoidAsync("loadScript", cancellationToken, src, "text/javascript", deferScript, asyncScript, forceReload, remove).ConfigureAwait(false);
    }

    public async ValueTask UnloadJavaScriptFileAsync(string src, CancellationToken cancellationToken = default)
    {
        var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
        await jsModule.InvokeVoidAsync("unloadScript", cancellationToken, src).ConfigureAwait(false);
    }

    public async ValueTask DisposeAsync()
    {
        // Checking IsValueCreated keeps disposal from starting an import of a module that no call
        // ever requested.
        if (jsModuleTask.IsValueCreated)
        {
            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
            await jsModule.DisposeAsync().ConfigureAwait(false);
        }
        GC.SuppressFinalize(this);
    }
}
