/*
 * Renders a Facebook page embed as a div with the fb-page class, the timeline tab and the page
 * address, plus data-width and data-height from FacebookAttributeBuilder. After the first render
 * it calls the injected IWebEmbedded service with the app id, so the div is already in the DOM
 * when that call runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Jalnovik.Blazor.WebEmbedded.FacebookJSInterop;
using Jalnovik.ComponentModel.Blazor;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Embeds a Facebook Page.
/// </summary>
public class EmbeddedFacebookPage : ComponentBase
{
    [Inject]
    private IWebEmbedded WebEmbedded { get; set; } = default!;

    [Parameter]
    [EditorRequired]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    public string PageUri { get; set; } = default!;

    [Parameter]
    public string FacebookAppId { get; set; } = string.Empty;

    [Parameter]
    public int FacebookWidth { get; set; } = 340;

    [Parameter]
    public int FacebookHeight { get; set; } = 500;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await WebEmbedded.EmbedFacebook(FacebookAppId).ConfigureAwait(false);
        }
    }

    private Dictionary<string, object> GetFacebookAttributes()
    {
        // With the defaults 340 and 500 this yields data-width "340" and data-height "500"; a
        // width of 0 or less falls back to "350", and a height of 0 or less adds no data-height at
        // all.
        return FacebookJSInterop.FacebookAttributeBuilder.BuildWidthHeightAttributes(FacebookWidth, FacebookHeight, 350);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fb-page");
        builder.AddAttribute(2, "data-tabs", "timeline");
        builder.AddAttribute(3, "data-href", PageUri);

        // Explicitly set the width and height if specified
        var attributes = GetFacebookAttributes();

        builder.AddMultipleAttributes(4, attributes);
        builder.CloseElement();
    }
}
