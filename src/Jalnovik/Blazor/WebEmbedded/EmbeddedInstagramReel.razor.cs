/*
 * Renders an Instagram reel embed with the same structure as the post embed: a styled outer div
 * around an instagram-media blockquote with the permalink and version 14, here with a fixed inline
 * style on the blockquote as well. After the first render it calls EmbedInstagram on the injected
 * IWebEmbedded service, once the blockquote exists in the DOM.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Jalnovik.ComponentModel.Blazor;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Embeds an Instagram Reel.
/// </summary>
[InlineStyleParameters]
public class EmbeddedInstagramReel : ComponentBase, IInlineStyleParameters
{
    [Inject]
    private IWebEmbedded WebEmbedded { get; set; } = default!;

    [Parameter]
    [EditorRequired]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    public string PostUri { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await WebEmbedded.EmbedInstagram().ConfigureAwait(false);
        }
    }

    [Parameter]
    public string? Width { get; set; }

    [Parameter]
    public string MaxWidth { get; set; } = "100%";

    [Parameter]
    public string? MaxHeight { get; set; }

    [Parameter]
    public string? Height { get; set; }

    [Parameter]
    public string? Padding { get; set; }

    [Parameter]
    public string? Margin { get; set; }

    [Parameter]
    public string? CssClasses { get; set; }

    /// <summary>
    /// Declarations are added in the order max-width, width, max-height, height, padding, margin,
    /// skipping null or empty values; Height "600px" alone with the default MaxWidth gives
    /// "max-width:100%;height:600px;".
    /// </summary>
    public string GenerateInlineStyle()
    {
        var builder = new StringBuilder();

        if (!string.IsNullOrEmpty(MaxWidth))
        {
            builder.Append($"max-width:{MaxWidth};");
        }

        if (!string.IsNullOrEmpty(Width))
        {
            builder.Append($"width:{Width};");
        }

        if (!string.IsNullOrEmpty(MaxHeight))
        {
            builder.Append($"max-height:{MaxHeight};");
        }

        if (!string.IsNullOrEmpty(Height))
        {
            builder.Append($"height:{Height};");
        }

        if (!string.IsNullOrEmpty(Padding))
        {
            builder.Append($"padding:{Padding};");
        }

        if (!string.IsNullOrEmpty(Margin))
        {
            builder.Append($"margin:{Margin};");
        }

        return builder.ToString();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", GenerateInlineStyle());

        // Omitted from the div when CssClasses is null.
        builder.AddAttribute(2, "class", CssClasses);
        builder.OpenElement(3, "blockquote");
        builder.AddAttribute(4, "class", "instagram-media");
        builder.AddAttribute(5, "data-instgrm-captioned");
        builder.AddAttribute(6, "data-instgrm-permalink", PostUri);
        builder.AddAttribute(7, "data-instgrm-version", "14");
        // This style belongs to the blockquote, not the outer div, and uses no parameter, so it is
        // unaffected by Width or MaxWidth, which only style the wrapping div; it keeps the
        // blockquote between 326px and 540px wide.
        builder.AddAttribute(8, "style", " background:#FFF; border:0; border-radius:3px; box-shadow:0 0 1px 0 rgba(0,0,0,0.5),0 1px 10px 0 rgba(0,0,0,0.15); margin: 1px; max-width:540px; min-width:326px; padding:0; width:99.375%; width:-webkit-calc(100% - 2px); width:calc(100% - 2px);");
        builder.CloseElement();
        builder.CloseElement();
    }
}
