/*
 * Specializes the iframe embed for YouTube by presetting the allow list, frame border, full screen
 * flag and title, after the base has applied its width and height defaults.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Embeds a YouTube video, including Shorts.
/// </summary>
public class EmbeddedYouTube : EmbeddedIFrame
{
    protected override void OnInitialized()
    {
        base.OnInitialized();

        Allow = "accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture";
        Frameborder = 0;
        AllowFullScreen = true;
        Title = "YouTube video player";
    }
}
