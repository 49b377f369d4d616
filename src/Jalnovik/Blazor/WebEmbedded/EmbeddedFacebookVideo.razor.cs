/*
 * Renders a Facebook video embed as a div with the fb-video class, the video address and full
 * screen allowed, sized by FacebookAttributeBuilder. After the first render, once the div is in
 * the DOM, it calls the injected IWebEmbedded service with the app id.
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
/// Embeds a Facebook Video.
/// </summary>
public class EmbeddedFacebookVideo : ComponentBase
{
    [Inject]
    private IWebEmbedded WebEmbedded { get; set; } = default!;

    [Parameter]
    [EditorRequired]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    public string VideoUri { get; set; } = default!;

    [Parameter]
    public string FacebookAppId { get; set; } = string.Empty;

    [Parameter]
    public int FacebookWidth { get; set; } = 500;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await WebEmbedded.EmbedFacebook(FacebookAppId).ConfigureAwait(false);
        }
    }

    private Dictionary<string, object> GetFacebookAttributes()
    {
        // The default width of 500 is positive, so data-width is "500"; passing 0 or a negative
        // width makes it "350".
        return FacebookJSInterop.FacebookAttributeBuilder.BuildWidthAttributes(FacebookWidth, 350);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fb-video");
        builder.AddAttribute(2, "data-href", VideoUri);
        builder.AddAttribute(3, "data-allowfullscreen", "true");

        // Explicitly set the width if specified
        var attributes = GetFacebookAttributes();

        // The dictionary holds only data-width, so none of its names clash with the fixed
        // attributes added before it.
        builder.AddMultipleAttributes(4, attributes);
        builder.CloseElement();
    }
}
