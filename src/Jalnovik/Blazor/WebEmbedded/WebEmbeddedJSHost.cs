using System;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using Jalnovik.Blazor.JSInterop;
using Jalnovik.ComponentModel.Blazor;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// An ES6 JavaScript Interop wrapper for loading social media embeds (Facebook, Instagram, TikTok, Twitter/X).
/// </summary>
[SupportedOSPlatform("browser")]
public partial class WebEmbeddedJSHost : IWebEmbedded
{
    private readonly IDomFileInjector domFileInjector;
    private const string ES6ModuleName = "WebEmbeddedJS";
    private bool loaderInitialized;

    /// <summary>
    /// Initializes a new instance of the <see cref="WebEmbeddedJSHost"/> class.
    /// </summary>
    public WebEmbeddedJSHost(
        IDomFileInjector domFileInjector
    )
    {
        // A null injector fails here rather than at the first embed call.
        this.domFileInjector = domFileInjector ?? throw new ArgumentNullException(nameof(domFileInjector));
    }

    /// <inheritdoc />
    public async ValueTask EmbedFacebook(
        string appId = "",
        CancellationToken cancellationToken = default
    ) // The appId is no longer necessary for the modern Facebook SDK but kept for interface compatibility
    {
        await InitializeJsModuleAsync(cancellationToken).ConfigureAwait(false);
        
        // Loading the network script must come after the module import and before the readiness
        // poll, because the poll inspects globals this script defines.
        await domFileInjector.LoadJavaScriptFileAsync(
            WebEmbeddedScriptUrls.Facebook.Sdk,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);

        // The embed runs only once the SDK reports ready. A page that never becomes ready ends
        // without an error and without rendering.
        await RetryUntilAsync(
            async () => await JS_IsFacebookReadyAsync().ConfigureAwait(false),
            async () => await JS_EmbedFacebookAsync().ConfigureAwait(false),
            maxRetries: 10,
            delayMs: 300,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async ValueTask EmbedInstagram(
        CancellationToken cancellationToken = default
    )
    {
        await InitializeJsModuleAsync(cancellationToken).ConfigureAwait(false);

        await domFileInjector.LoadJavaScriptFileAsync(
            WebEmbeddedScriptUrls.Instagram.Embed,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);

        await RetryUntilAsync(
            async () => await JS_IsInstagramReadyAsync().ConfigureAwait(false),
            async () => await JS_EmbedInstagramPostAsync().ConfigureAwait(false),
            maxRetries: 10,
            delayMs: 500,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async ValueTask EmbedTikTok(
        CancellationToken cancellationToken = default
    )
    {
        await InitializeJsModuleAsync(cancellationToken).ConfigureAwait(false);

        await domFileInjector.LoadJavaScriptFileAsync(
            WebEmbeddedScriptUrls.TikTok.Embed,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);

        // TikTok's parser executes a slight moment after the script tag appends itself
        await JS_EmbedTikTokAsync().ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async ValueTask EmbedTwitterPost(
        Uri postUrl,
        string id,
        CancellationToken cancellationToken = default
    )
    {
        await InitializeJsModuleAsync(cancellationToken).ConfigureAwait(false);

        // Unlike the other networks, the Twitter script is removed and loaded again on each call.
        // Without this, the widgets would not render again after in-page navigation.
        await domFileInjector.LoadJavaScriptFileAsync(
            WebEmbeddedScriptUrls.Twitter.Widget,
            forceReload: true, // Must force-reload for ASP.NET SPA navigation context
            remove: true, // Recommended cleanup because Twitter's script accumulates globally
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);

        // The readiness poll follows the fresh load, because the reloaded script defines its
        // globals asynchronously.
        await RetryUntilAsync(
            async () => await JS_IsTwitterReadyAsync().ConfigureAwait(false),
            async () => await JS_EmbedTwitterPostAsync(id, postUrl.ToString()).ConfigureAwait(false),
            maxRetries: 10,
            delayMs: 300,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async ValueTask EmbedTwitterTimeline(
        Uri profileUrl,
        string id,
        CancellationToken cancellationToken = default
    )
    {
        await InitializeJsModuleAsync(cancellationToken).ConfigureAwait(false);

        await domFileInjector.LoadJavaScriptFileAsync(
            WebEmbeddedScriptUrls.Twitter.Widget,
            forceReload: true, // Must force-reload for ASP.NET SPA navigation context
            remove: true, // Recommended cleanup because Twitter's script accumulates globally
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);

        await RetryUntilAsync(
            async () => await JS_IsTwitterReadyAsync().ConfigureAwait(false),
            async () => await JS_EmbedTwitterTimelineAsync(id, profileUrl.ToString()).ConfigureAwait(false),
            maxRetries: 10,
            delayMs: 300,
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);
    }

    #region Helpers

    /// <summary>
    /// Ensures the ES6 module script is loaded and imported into the browser context.
    /// </summary>
    private async ValueTask InitializeJsModuleAsync(CancellationToken cancellationToken = default)
    {
        // Not thread-safe: two overlapping first calls can both pass this check and import the
        // module twice. The flag is per instance, not per page.
        if (loaderInitialized)
        {
            return;
        }

        // The module name must match the one used by every JSImport below. If this import has not
        // completed first, those calls fail.
        await JSHost.ImportAsync(
            ES6ModuleName,
            "../_content/Jalnovik.Blazor.WebEmbedded/dist/js/JSInteropAdapter.bundle.js",
            cancellationToken: cancellationToken
        ).ConfigureAwait(false);
        
        // Set only after the import succeeds, so a failed or cancelled import is retried on the
        // next embed call.
        loaderInitialized = true;
    }

    /// <summary>
    /// Evaluates a condition repeatedly until it succeeds or retry limits are reached.
    /// Prevents race conditions that occur when third-party scripts initialize asynchronously.
    /// </summary>
    private static async Task RetryUntilAsync(
        Func<Task<bool>> condition,
        Func<Task> action,
        int maxRetries,
        int delayMs,
        CancellationToken cancellationToken
    )
    {
        // Gives up silently after maxRetries checks: if the condition never turns true, the action
        // never runs and no exception is thrown. For example, with 10 retries and 300 ms, that is
        // about 3 seconds.
        for (var i = 0; i < maxRetries; i++)
        {
            // The check runs before any wait, so a script that is already ready renders at once.
            // Condition exceptions propagate to the caller unchanged.
            if (await condition().ConfigureAwait(false))
            {
                await action().ConfigureAwait(false);
                return;
            }
            
            // The only place the token is observed inside the loop. Cancellation here throws
            // TaskCanceledException, not a quiet return. A delay also follows the final failed
            // check before the loop exits.
            await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
        }
    }

    #endregion

    #region JSImports

    /// <summary>
    /// Initializes Facebook SDK support with an optional Application ID. 
    /// (appId is technically deprecated for xfbml=1 parsing but kept in case fb:app_id meta tags are required).
    /// </summary>
    [JSImport("initFacebookSdk", ES6ModuleName)]
    private static partial Task JS_InitFacebookSdkAsync(string appId, string version);

    /// <summary>
    /// Executes Facebook's asynchronous DOM scan parser for XFBML components.
    /// </summary>
    [JSImport("embedFacebook", ES6ModuleName)]
    private static partial Task JS_EmbedFacebookAsync();

    /// <summary>
    /// Executes Instagram's asynchronous DOM scan parser to render blockquote posts.
    /// </summary>
    [JSImport("embedInstagramPost", ES6ModuleName)]
    private static partial Task JS_EmbedInstagramPostAsync();

    /// <summary>
    /// Initiates TikTok's embedding process by injecting the parser tag synchronously.
    /// </summary>
    [JSImport("embedTikTok", ES6ModuleName)]
    private static partial Task JS_EmbedTikTokAsync();

    /// <summary>
    /// Renders a tweet block using Twitter's create tweet API.
    /// </summary>
    [JSImport("embedTwitterPost", ES6ModuleName)]
    private static partial Task JS_EmbedTwitterPostAsync(string elementId, string postUrl);

    /// <summary>
    /// Renders a user timeline list using Twitter's create user timeline API.
    /// </summary>
    [JSImport("embedTwitterTimeline", ES6ModuleName)]
    private static partial Task JS_EmbedTwitterTimelineAsync(string elementId, string profileUrl);

    /// <summary>
    /// Blocks standard asynchronous execution until Twitter's widgets.setup Promise resolves.
    /// </summary>
    [JSImport("waitForTwitterReady", ES6ModuleName)]
    private static partial Task JS_WaitForTwitterReadyAsync();

    /// <summary>
    /// Synchronous readiness check for Twitter's widget parsing library availability.
    /// </summary>
    [JSImport("isTwitterReady", ES6ModuleName)]
    private static partial Task<bool> JS_IsTwitterReadyAsync();

    /// <summary>
    /// Synchronous readiness check verifying if the global window.FB parsing handler is defined.
    /// </summary>
    [JSImport("isFacebookReady", ES6ModuleName)]
    private static partial Task<bool> JS_IsFacebookReadyAsync();

    /// <summary>
    /// Synchronous readiness check verifying if Instagram's global window.instgrm.Embeds is loaded.
    /// </summary>
    [JSImport("isInstagramReady", ES6ModuleName)]
    private static partial Task<bool> JS_IsInstagramReadyAsync();

    #endregion
}
