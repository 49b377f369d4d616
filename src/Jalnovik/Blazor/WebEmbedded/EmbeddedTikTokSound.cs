/*
 * Renders a TikTok music embed from a full sound URI. OnInitialized parses the URI path once and
 * stores the sound ID in SoundId. BuildRenderTree writes that ID and the original URI into a
 * blockquote inside a styled wrapper div. After the first render, the injected IWebEmbedded
 * service is asked to run its TikTok embedding, while the wrapper's style and class come from the
 * optional parameters through GenerateInlineStyle.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Jalnovik.ComponentModel.Blazor;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Displays a raw <c>&lt;blockquote&gt;</c> that embeds a <b>TikTok Sound</b> (also known as a <b>Song</b>, or <b>Music</b>).
/// </summary>
[InlineStyleParameters]
public class EmbeddedTikTokSound : ComponentBase, IInlineStyleParameters
{
    [Inject]
    private IWebEmbedded WebEmbedded
    {
        get;
        set;
    }

    /// <summary>
    /// The unique ID of the TikTok music.
    /// </summary>
    private string SoundId
    {
        get;
        set;
    }

    /// <summary>
    /// The TikTok post URI, in the form <c>https://www.TikTok.com/music/{<b>soundId</b>}</c>.
    /// </summary>
    [Parameter]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    [EditorRequired]
    public string SoundUri
    {
        get;
        set;
    }

    /// <summary>
    /// The call waits for the first render so the blockquote already exists in the page when
    /// EmbedTikTok is awaited; later renders do not repeat it.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if(firstRender)
            await WebEmbedded.EmbedTikTok()
                             .ConfigureAwait(false);
    }

    #region Initialize

    /// <summary>
    /// Runs once before the first render, and new Uri throws for a null, relative or malformed
    /// SoundUri. For the path /music/song-42, Segments is "/", "music/", "song-42", so the length
    /// check passes and segment 1 trimmed matches "music" ignoring case. SoundId then becomes
    /// "song-42"; any other path shape leaves SoundId null.
    /// </summary>
    protected override void OnInitialized()
    {
        var uri = new Uri(SoundUri);
        var segments = uri.Segments;

        if (segments.Length > 2 && string.Equals(segments[1].TrimEnd('/'), 
                                                 "music",
                                                 StringComparison.OrdinalIgnoreCase))
        {
            SoundId = segments[2].TrimEnd('/');
        }
    }

    #endregion

    #region Style



    [Parameter]
    public string Width
    {
        get;
        set;
    }

    [Parameter]
    public string MaxWidth
    {
        get;
        set;
    } = "100%";

    [Parameter]
    public string MaxHeight
    {
        get;
        set;
    }

    [Parameter]
    public string Height
    {
        get;
        set;
    }

    [Parameter]
    public string Padding
    {
        get;
        set;
    }

    [Parameter]
    public string Margin
    {
        get;
        set;
    }

    [Parameter]
    public string CssClasses
    {
        get;
        set;
    }

    #endregion

    #region Inline style

    /// <summary>
    /// Each non-null, non-empty parameter adds one declaration ending in ';', in a fixed order
    /// starting with max-width.
    /// </summary>
    public string GenerateInlineStyle()
    {
        var style = new StringBuilder();
        if(!string.IsNullOrEmpty(MaxWidth)) style.Append($"max-width:{MaxWidth};");
        if(!string.IsNullOrEmpty(Width)) style.Append($"width:{Width};");
        if(!string.IsNullOrEmpty(MaxHeight)) style.Append($"max-height:{MaxHeight};");
        if(!string.IsNullOrEmpty(Height)) style.Append($"height:{Height};");
        if(!string.IsNullOrEmpty(Padding)) style.Append($"padding:{Padding};");
        if(!string.IsNullOrEmpty(Margin)) style.Append($"margin:{Margin};");
        return style.ToString();
    }

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", GenerateInlineStyle());
        builder.AddAttribute(2, "class", CssClasses);

        builder.OpenElement(3, "blockquote");
        builder.AddAttribute(4, "class", "tiktok-embed");
        builder.AddAttribute(5, "cite", SoundUri);
        // A null SoundId leaves this attribute out of the rendered blockquote.
        builder.AddAttribute(6, "data-music-id", SoundId);
        builder.AddAttribute(7, "data-embed-from", "embed_page");
        builder.AddAttribute(8, "data-embed-type", "music");
        builder.AddAttribute(9, "style", "max-width:780px; min-width:288px;");
        builder.AddMarkupContent(10, "<section></section>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
