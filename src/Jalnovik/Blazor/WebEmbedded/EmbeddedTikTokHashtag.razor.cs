/*
 * Renders a TikTok hashtag embed: an outer div with the inline style and optional CSS classes
 * around a tiktok-embed blockquote whose cite link and data-tag-id come from HashTag, with an
 * empty section inside. After the first render it calls EmbedTikTok on the injected IWebEmbedded
 * service, so the blockquote is already in the DOM.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Jalnovik.ComponentModel.Blazor;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Embeds a TikTok hashtag list.
/// </summary>
[InlineStyleParameters]
public class EmbeddedTikTokHashtag : ComponentBase, IInlineStyleParameters
{
    [Inject]
    private IWebEmbedded WebEmbedded { get; set; } = default!;

    [Parameter]
    [EditorRequired]
    public string HashTag { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await WebEmbedded.EmbedTikTok().ConfigureAwait(false);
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
    /// Builds declarations in a fixed order, skipping null or empty values; with only the default
    /// MaxWidth it returns "max-width:100%;".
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

        builder.AddAttribute(2, "class", CssClasses);
        builder.OpenElement(3, "blockquote");
        builder.AddAttribute(4, "class", "tiktok-embed");
        // HashTag is appended as given, so a value of "cats" gives a cite address ending in
        // "/tag/cats"; a null HashTag leaves just the base address.
        builder.AddAttribute(5, "cite", "https://www.tiktok.com/tag/" + HashTag);
        builder.AddAttribute(6, "data-tag-id", HashTag);
        builder.AddAttribute(7, "data-embed-from", "embed_page");
        builder.AddAttribute(8, "data-embed-type", "tag");
        builder.AddAttribute(9, "style", "max-width:780px; min-width:288px;");
        // Added as raw markup, so the section element is emitted inside the blockquote as literal
        // HTML.
        builder.AddMarkupContent(10, "<section></section>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
