/*
 * Declares the embedding contract that the JavaScript runtime wrapper implements, and holds the
 * provider script addresses it hands to the DOM file injector.
 */
using Jalnovik.Blazor.JSInterop;
using Jalnovik.ComponentModel.Blazor;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Defines interface for managing embedding web content, including support for Facebook, Instagram, TikTok, and Twitter
/// content.
/// </summary>
public interface IWebEmbedded
    {
        ValueTask EmbedFacebook(string appId = "", CancellationToken cancellationToken = default);

        ValueTask EmbedInstagram(CancellationToken cancellationToken = default);

        ValueTask EmbedTikTok(CancellationToken cancellationToken = default);

        /// <summary>
        /// The Twitter methods take the address of the post or profile plus the id of the host
        /// element the widget renders into.
        /// </summary>
        ValueTask EmbedTwitterPost(Uri postUrl, string elementId, CancellationToken cancellationToken = default);

        ValueTask EmbedTwitterTimeline(Uri profileUrl, string elementId, CancellationToken cancellationToken = default);
    }
    
    /// <summary>
    /// Addresses are grouped per provider, so callers write names such as
    /// WebEmbeddedScriptUrls.Twitter.Widget.
    /// </summary>
    internal static class WebEmbeddedScriptUrls
    {
        public static class Twitter
        {
            public const string Widget = "https://platform.twitter.com/widgets.js";
        }
        
        public static class Facebook
        {
            /// <summary>
            /// The part after # holds SDK options, including the version, and is sent to the
            /// injector as part of this same string.
            /// </summary>
            public const string Sdk = "https://connect.facebook.net/en_US/sdk.js#xfbml=1&version=v23.0";
        }
        
        public static class Instagram
        {
            public const string Embed = "https://www.instagram.com/embed.js";
        }
        
        public static class TikTok
        {
            public const string Embed = "https://www.tiktok.com/embed.js";
        }        
    }
