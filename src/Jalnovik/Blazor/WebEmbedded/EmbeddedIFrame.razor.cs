/*
 * Renders an iframe, showing an optional loading indicator until the frame's onload event fires
 * and then re-rendering without it. Size and spacing parameters become an inline style through
 * GenerateInlineStyle, and unmatched parameters are passed through onto the iframe. After the
 * first render it loads each ScriptSrcs entry through the injected IDomFileInjector, one at a
 * time, and unloads the same entries on disposal. Subclasses can change parameters in
 * OnInitialized after calling the base, which fills in the default width and height.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Jalnovik.Blazor.JSInterop;
using Jalnovik.ComponentModel.Blazor;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Embeds an iframe, with control over loading payloads.
/// </summary>
/// <remarks>
/// For a list of IFrame attributes/values, see
/// https://www.w3schools.com/tags/tag_iframe.asp
/// </remarks>
[InlineStyleParameters]
public class EmbeddedIFrame : ComponentBase, IAsyncDisposable, IInlineStyleParameters
{
    /// <summary>
    /// False until the iframe reports onload; while false, BuildRenderTree emits LoadingIndicator
    /// before the iframe.
    /// </summary>
    private bool iframeLoaded = false;

    /// <summary>
    /// Allows injection of stylesheets, js, modulepreload, and preload tags into the head section.
    /// </summary>
    [Inject]
    private IDomFileInjector FileInjector { get; set; } = default!;

    /// <summary>
    /// Append additional attributes to iframe
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IDictionary<string, object> AdditionalAttributes { get; set; } = default!;

    [Parameter]
    public bool AllowPaymentRequest { get; set; } = false;

    /// <summary>
    /// Scripts to load after the iframe has rendered. Loaded sequentially in the order
    /// given. Defaults to an empty list.
    /// </summary>
    [Parameter]
    public ICollection<string> ScriptSrcs { get; set; } = new List<string>();

    [Parameter]
    [StringSyntax("Uri")]
    [EditorRequired]
    public string Src { get; set; } = default!;

    [Parameter]
    public RenderFragment? LoadingIndicator { get; set; } = default;

    /// <summary>
    /// Runs as the onload callback; because the EventCallback is created with this component as
    /// receiver, Blazor re-renders it after the handler, which drops the loading indicator.
    /// </summary>
    private void IFrameLoaded(ProgressEventArgs e)
    {
        iframeLoaded = true;
    }

    protected override void OnInitialized()
    {
        // Applied once at initialization and only when the caller left the value null, so an
        // explicit Width of "100%" is kept as is.
        Width ??= "550px";
        Height ??= "360px";
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Each script is awaited before the next starts, keeping the given order; a null
            // collection is treated as empty.
            foreach (var scriptSrc in ScriptSrcs ?? [])
            {
                await FileInjector.LoadJavaScriptFileAsync(scriptSrc).ConfigureAwait(false);
            }
        }
    }

    /// <inheritdoc/>
    public async ValueTask DisposeAsync()
    {
        // Unloads in the order the scripts were given, awaiting each call before the next.
        foreach (var scriptSrc in ScriptSrcs ?? [])
        {
            await FileInjector.UnloadJavaScriptFileAsync(scriptSrc).ConfigureAwait(false);
        }

        GC.SuppressFinalize(this);
    }


    [Parameter]
    public int Frameborder { get; set; } = 0;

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

    [Parameter]
    public string Allow { get; set; } = string.Empty;

    [Parameter]
    public bool AllowFullScreen { get; set; } = true;

    [Parameter]
    public string LazyLoading { get; set; } = string.Empty;

    [Parameter]
    public string Name { get; set; } = string.Empty;

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string ReferrerPolicy { get; set; } = string.Empty;

    [Parameter]
    public string Sandbox { get; set; } = string.Empty;

    [Parameter]
    public string SrcDoc { get; set; } = string.Empty;

    /// <summary>
    /// Builds the CSS in a fixed order, skipping null or empty values; with the defaults set in
    /// OnInitialized and nothing else it returns "max-width:100%;width:550px;height:360px;".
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
        if (!iframeLoaded)
        {
            // Fixed sequence numbers let the diff match the iframe across renders whether or not
            // the indicator was emitted.
            builder.AddContent(0, LoadingIndicator);
        }

        builder.OpenElement(1, "iframe");
        builder.AddAttribute(2, "src", Src);
        builder.AddAttribute(3, "width", Width);
        builder.AddAttribute(4, "height", Height);
        builder.AddAttribute(5, "style", GenerateInlineStyle());
        builder.AddAttribute(6, "allow", Allow);
        // Captured attributes come after the named ones, so a captured src, width, height, style
        // or allow replaces the value set above.
        builder.AddMultipleAttributes(7, AdditionalAttributes);

        // Added last so this component's own onload handler takes precedence over any onload
        // captured into AdditionalAttributes.
        builder.AddAttribute(8, "onload", EventCallback.Factory.Create<ProgressEventArgs>(this, IFrameLoaded));
        builder.CloseElement();
    }
}
