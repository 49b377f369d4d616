/*
 * Renders a TikTok creator embed. The markup is a styled wrapper div around a blockquote whose
 * cite and data-unique-id attributes come from UniqueId. After the first render has put that
 * markup in the page, the component asks the injected IWebEmbedded service to run its TikTok
 * embedding. The wrapper takes the optional size, spacing and class parameters, which
 * GenerateInlineStyle turns into one inline style string at each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Jalnovik.ComponentModel.Blazor;
using System.Text;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Displays a raw <c>&lt;blockquote&gt;</c> that embeds a <b>TikTok</b> user profile.
/// </summary>
[InlineStyleParameters]
public class EmbeddedTikTokProfile : ComponentBase, IInlineStyleParameters
{
    [Inject]
    private IWebEmbedded WebEmbedded
    {
        get;
        set;
    }

    /// <summary>
    /// The unique TikTok user ID.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public string UniqueId
    {
        get;
        set;
    }



    /// <summary>
    /// Only the first render calls EmbedTikTok, and by then the blockquote is already in the DOM;
    /// later re-renders skip the call.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if(firstRender)
            await WebEmbedded.EmbedTikTok()
                             .ConfigureAwait(false);
    }

    #region Style



    [Parameter]
    public string Width
    {
        get;
        set;
    }

    /// <summary>
    /// The default means max-width:100% is emitted even when no style parameter is set; passing
    /// null or empty drops that declaration.
    /// </summary>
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
    /// Adds one declaration for each non-empty parameter, always in the same order. For example,
    /// MaxWidth "100%" and Width "300px" with the rest unset give "max-width:100%;width:300px;".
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
    /// Sequence numbers are fixed literals so Blazor's diff can match frames across renders. The
    /// blockquote's own width bounds are separate from the wrapper's parameters, and cite is built
    /// by appending UniqueId after '@'.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", GenerateInlineStyle());
        builder.AddAttribute(2, "class", CssClasses);

        builder.OpenElement(3, "blockquote");
        builder.AddAttribute(4, "class", "tiktok-embed");
        builder.AddAttribute(5, "cite", "https://www.tiktok.com/@" + UniqueId);
        builder.AddAttribute(6, "data-unique-id", UniqueId);
        builder.AddAttribute(7, "data-embed-from", "embed_page");
        builder.AddAttribute(8, "data-embed-type", "creator");
        builder.AddAttribute(9, "style", "max-width:780px; min-width:288px;");
        builder.AddMarkupContent(10, "<section></section>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
