using System;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Jalnovik.ComponentModel.Blazor.Logging;

namespace Jalnovik.Blazor.JSInterop;

/// <summary>
/// Loads and unloads script tags through JSImport, with no IJSRuntime. A failure, such as running
/// where there is no browser, is logged and reported as false rather than thrown.
/// </summary>
[SupportedOSPlatform("browser")]
public static partial class BlazorBrowserUtils
{
    private const string ES6ModuleName = "WebEmbeddedJS";
    private const string ES6ModuleUrl = "../_content/Jalnovik.Blazor.WebEmbedded/dist/js/JSInteropAdapter.bundle.js";

    public static async Task<bool> LoadJavaScriptFileAsync(string src, string type, bool loadAsync, bool ensureUnique, ILogger logger)
    {
        try
        {
            await JSHost.ImportAsync(ES6ModuleName, ES6ModuleUrl).ConfigureAwait(false);
            // A unique script already in the page is left as it is; otherwise another tag is added.
            await JS_LoadScriptAsync(src, type, false, loadAsync, !ensureUnique, false).ConfigureAwait(false);
            return true;
        }
        catch (Exception exception)
        {
            logger.LogError(exception, $"Loading the script {src} failed.");
            return false;
        }
    }

    public static async Task<bool> UnloadJavaScriptFileAsync(string src, ILogger logger)
    {
        try
        {
            await JSHost.ImportAsync(ES6ModuleName, ES6ModuleUrl).ConfigureAwait(false);
            await JS_UnloadScriptAsync(src).ConfigureAwait(false);
            return true;
        }
        catch (Exception exception)
        {
            logger.LogError(exception, $"Unloading the script {src} failed.");
            return false;
        }
    }

    [JSImport("loadScript", ES6ModuleName)]
    private static partial Task JS_LoadScriptAsync(string src, string type, bool defer, bool async, bool forceReload, bool remove);

    [JSImport("unloadScript", ES6ModuleName)]
    private static partial Task JS_UnloadScriptAsync(string src);
}
