/*
 * Renders a Facebook post embed as a div with the fb-post class and the post address, sized
 * through FacebookAttributeBuilder. It asks the injected IWebEmbedded service to embed Facebook
 * once after the first render, when the div already exists in the DOM.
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
/// Embeds a Facebook Post.
/// </summary>
public class EmbeddedFacebookPost : ComponentBase
{
    [Inject]
    private IWebEmbedded WebEmbedded { get; set; } = default!;

    [Parameter]
    [EditorRequired]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    public string PostUri { get; set; } = default!;

    [Parameter]
    public string FacebookAppId { get; set; } = string.Empty;

    [Parameter]
    public int FacebookWidth { get; set; } = 0;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only the first render triggers the call; later re-renders of the same instance skip it.
        if (firstRender)
        {
            await WebEmbedded.EmbedFacebook(FacebookAppId).ConfigureAwait(false);
        }
    }

    private Dictionary<string, object> GetFacebookAttributes()
    {
        // FacebookWidth defaults to 0, so unless the caller passes a positive width the fallback
        // applies and data-width is "350".
        return FacebookJSInterop.FacebookAttributeBuilder.BuildWidthAttributes(FacebookWidth, 350);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fb-post");
        builder.AddAttribute(2, "data-href", PostUri);

        // Explicitly set the width if specified
        var attributes = GetFacebookAttributes();

        builder.AddMultipleAttributes(3, attributes);
        builder.CloseElement();
    }
}
