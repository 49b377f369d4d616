using Jalnovik.Blazor.JSInterop;
using Microsoft.Extensions.DependencyInjection;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

/// <summary>
/// Registers the library's services as an app does, with bUnit's strict JSInterop in place of the
/// browser; Module stands for the library's JS interop module.
/// </summary>
public abstract class WebEmbeddedTestContext : BunitContext, IAsyncLifetime
{
    protected const string ModulePath = "./_content/Jalnovik.Blazor.WebEmbedded/dist/js/JSInteropAdapter.bundle.js";

    protected BunitJSModuleInterop Module { get; }

    protected WebEmbeddedTestContext()
    {
        Services.AddScoped<IDomFileInjector, DomFileInjector>();
        Services.AddScoped<IWebEmbedded, WebEmbeddedJSRuntime>();
        Module = JSInterop.SetupModule(ModulePath);
        Module.SetupVoid("loadScript", _ => true).SetVoidResult();
        Module.SetupVoid("unloadScript", _ => true).SetVoidResult();
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    // The services are async-disposable only, so xunit must dispose the context asynchronously.
    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    /// <summary>The src of every script the injector was asked to load, in order.</summary>
    protected IEnumerable<string?> LoadedScripts() =>
        Module.Invocations["loadScript"].Select(invocation => invocation.Arguments[0] as string);
}
