/*
 * Loads third-party embed scripts into the page and then drives a bundled JavaScript interop
 * module to render Facebook, Instagram, TikTok and Twitter content. Each embed method first asks
 * the DOM file injector to add the provider's script. It then awaits the shared, lazily imported
 * module and, for every provider except TikTok, polls a readiness function before calling the
 * matching embed function. The module is imported at most once per instance. DisposeAsync releases
 * it only if it was ever requested.
 */
using Microsoft.JSInterop;
using Jalnovik.ComponentModel.Blazor;
using Jalnovik.Blazor.JSInterop;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalnovik.Blazor.WebEmbedded;

public class WebEmbeddedJSRuntime : IWebEmbedded, IAsyncDisposable
    {
        /// <summary>
        /// Lazy wrapper, so the import starts on first use and every later caller awaits the same
        /// task instead of importing again.
        /// </summary>
        private readonly Lazy<Task<IJSObjectReference>> jsModuleTask;
        private readonly IDomFileInjector domFileInjector;

        /// <summary>
        /// Initializes a new instance of the WebEmbeddedJSRuntime class using the specified JavaScript runtime and
        /// DOM file injector.
        /// </summary>
        /// <param name="jsRuntime">The JavaScript runtime used to import and execute the JavaScript module asynchronously when needed. Cannot be
        /// null.</param>
        /// <param name="domFileInjector">The service responsible for injecting JavaScript files into the DOM when required. Cannot be null.</param>
        public WebEmbeddedJSRuntime(IJSRuntime jsRuntime, IDomFileInjector domFileInjector)
        {
            this.domFileInjector = domFileInjector;

            // The module name must be the full path relative to the site root, matching the path set in GenerateBundleAssets
            this.jsModuleTask = new Lazy<Task<IJSObjectReference>>(() =>
                jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/" + this.GetType().Assembly.GetName().Name + "/dist/js/JSInteropAdapter.bundle.js").AsTask());
        }


        public async ValueTask EmbedFacebook(string appId = "", CancellationToken cancellationToken = default)
        {
            await domFileInjector.LoadJavaScriptFileAsync(
                WebEmbeddedScriptUrls.Facebook.Sdk,
                cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            // Small retry loop because fbAsyncInit fires at unpredictable times
            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);

            // Checks isFacebookReady up to 10 times with a 300 ms wait after each miss, about 3 s
            // in all. If it never reports ready, the method returns without embedding and without
            // an error.
            await RetryUntilAsync(
                condition: async () => await jsModule.InvokeAsync<bool>("isFacebookReady", cancellationToken).ConfigureAwait(false),
                action: async () => {
                    await jsModule.InvokeVoidAsync("embedFacebook", cancellationToken).ConfigureAwait(false);
                },
                maxRetries: 10,
                delayMs: 300,
                cancellationToken
            ).ConfigureAwait(false);
        }

        public async ValueTask EmbedInstagram(CancellationToken cancellationToken = default)
        {
            await domFileInjector.LoadJavaScriptFileAsync(
                WebEmbeddedScriptUrls.Instagram.Embed,
                cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);

            // Instagram gets a longer window: 10 checks 500 ms apart, up to about 5 s.
            await RetryUntilAsync(
                async () => await jsModule.InvokeAsync<bool>("isInstagramReady", cancellationToken).ConfigureAwait(false),
                async () => {
                    await jsModule.InvokeVoidAsync("embedInstagramPost", cancellationToken).ConfigureAwait(false);
                },
                maxRetries: 10,
                delayMs: 500,
                cancellationToken
            ).ConfigureAwait(false);
        }

        public async ValueTask EmbedTikTok(CancellationToken cancellationToken = default)
        {
            await domFileInjector.LoadJavaScriptFileAsync(
                WebEmbeddedScriptUrls.TikTok.Embed,
                cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
            
            // No readiness polling for TikTok: the embed function is called as soon as the script
            // load call completes.
            await jsModule.InvokeVoidAsync("embedTikTok", cancellationToken).ConfigureAwait(false);
        }

        public async ValueTask EmbedTwitterPost(
            Uri postUrl, 
            string elementId, 
            CancellationToken cancellationToken = default)
        {
            // Posts and timelines load the same widget address with defer and async set, so
            // whether a second load is skipped is up to the injector.
            await domFileInjector
                .LoadJavaScriptFileAsync(
                    WebEmbeddedScriptUrls.Twitter.Widget,
                    deferScript: true,
                    asyncScript: true,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
            await RetryUntilAsync(
                async () => await jsModule.InvokeAsync<bool>("isTwitterReady", cancellationToken).ConfigureAwait(false),
                async () => {
                    // The element id and post URL are passed to embedTwitterPost in this order,
                    // after the cancellation token.
                    await jsModule.InvokeVoidAsync("embedTwitterPost", cancellationToken, elementId, postUrl).ConfigureAwait(false);
                },
                maxRetries: 10,
                delayMs: 300,
                cancellationToken
            ).ConfigureAwait(false);
        }

        public async ValueTask EmbedTwitterTimeline(
            Uri profileUrl,
            string elementId,
            CancellationToken cancellationToken = default)
        {
            await domFileInjector
                .LoadJavaScriptFileAsync(
                    WebEmbeddedScriptUrls.Twitter.Widget,
                    deferScript: true,
                    asyncScript: true,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);

            await RetryUntilAsync(
                async () => await jsModule.InvokeAsync<bool>("isTwitterReady", cancellationToken).ConfigureAwait(false),
                async () => {
                    await jsModule.InvokeVoidAsync("embedTwitterTimeline", cancellationToken, elementId, profileUrl).ConfigureAwait(false);
                },
                maxRetries: 10,
                delayMs: 300,
                cancellationToken
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Waiting is delegated to the JavaScript side; no C# retry loop is involved.
        /// </summary>
        public async ValueTask WaitForTwitterWidgetsReadyAsync(CancellationToken cancellationToken = default)
        {
            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
            
            await jsModule.InvokeVoidAsync(
                "waitForTwitterReady", 
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A single readiness check, with no polling.
        /// </summary>
        public async ValueTask<bool> IsTwitterReadyAsync(CancellationToken cancellationToken = default)
        {
            var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
            
            return await jsModule.InvokeAsync<bool>(
                "isTwitterReady", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The condition is tested before each delay, so an already-ready provider runs the action
        /// at once. The action runs at most once, and running out of retries returns silently.
        /// </summary>
        private static async Task RetryUntilAsync(Func<Task<bool>> condition, Func<Task> action, int maxRetries, int delayMs, CancellationToken cancellationToken)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                if (await condition().ConfigureAwait(false))
                {
                    await action().ConfigureAwait(false);
                    return;
                }

                // The token is passed only here and through the caller's closures, so cancellation
                // during the wait throws instead of just ending the loop.
                await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
            }
        }
        public async ValueTask DisposeAsync()
        {
            // Skips disposal when no method ever requested the module, which avoids starting an
            // import only to release it.
            if (jsModuleTask.IsValueCreated)
            {
                // If the import task failed, awaiting it here rethrows that exception from
                // DisposeAsync.
                var jsModule = await jsModuleTask.Value.ConfigureAwait(false);
                await jsModule.DisposeAsync().ConfigureAwait(false);
            }
            GC.SuppressFinalize(this);
        }
    }
