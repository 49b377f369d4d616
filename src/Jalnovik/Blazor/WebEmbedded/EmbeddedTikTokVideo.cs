/*
 * Renders a TikTok post embed from a full video URI. OnInitialized reads the post ID from the URI
 * path into VideoId. BuildRenderTree places that ID and the original URI on a blockquote inside a
 * styled wrapper div. After the first render, the injected IWebEmbedded service is asked to run
 * its TikTok embedding, and the wrapper's inline style and class come from the optional
 * parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Jalnovik.ComponentModel.Blazor;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Displays a raw <c>&lt;blockquote&gt;</c> that embeds a <b>TikTok</b> post.
/// </summary>
[InlineStyleParameters]
public class EmbeddedTikTokVideo : ComponentBase, IInlineStyleParameters
{
    [Inject]
    private IWebEmbedded WebEmbedded
    {
        get;
        set;
    }

    /// <summary>
    /// The unique ID of the TikTok post.
    /// </summary>
    private string VideoId
    {
        get;
        set;
    }

    /// <summary>
    /// The TikTok post URI, in the form <c>https://www.TikTok.com/@{<c>userName</c>}/video/{<c>postId</c>}</c>.
    /// </summary>
    [Parameter]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    [EditorRequired]
    public string VideoUri
    {
        get;
        set;
    }

    /// <summary>
    /// Runs on the first render only, once the blockquote is in the page.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if(firstRender)
            await WebEmbedded.EmbedTikTok()
                             .ConfigureAwait(false);
    }

    #region Initialize

    protected override void OnInitialized()
    {
        var uri = new Uri(VideoUri);
        var segments = uri.Segments;

        if (segments.Length > 3 && string.Equals(segments[2].TrimEnd('/'), 
                                                 "video",
                                                 StringComparison.OrdinalIgnoreCase))
        {
            VideoId = segments[3].TrimEnd('/');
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
    /// Builds declarations in a fixed order, skipping null or empty parameters, so an unset
    /// parameter contributes nothing.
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

    /// <summary>
    /// There is no data-embed-type attribute here, so the style and section frames use sequence
    /// numbers 8 and 9. The blockquote keeps its own width bounds regardless of the wrapper
    /// parameters.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", GenerateInlineStyle());
        builder.AddAttribute(2, "class", CssClasses);

        builder.OpenElement(3, "blockquote");
        builder.AddAttribute(4, "class", "tiktok-embed");
        builder.AddAttribute(5, "cite", VideoUri);
        builder.AddAttribute(6, "data-video-id", VideoId);
        builder.AddAttribute(7, "data-embed-from", "embed_page");
        builder.AddAttribute(8, "style", "max-width:605px; min-width:325px;");
        builder.AddMarkupContent(9, "<section></section>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
