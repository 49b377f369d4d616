using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Jalnovik.ComponentModel.Blazor;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Displays a raw <c>&lt;blockquote&gt;</c> that embeds an <b>X (Twitter)</b> profile timeline.
/// </summary>
[InlineStyleParameters]
[DomIdParameters]
public class EmbeddedTwitterTimeline : ComponentBase, IDomIdParameters, IInlineStyleParameters
{
    private const string TwitterTimelineClass = "twitter-timeline";

    [Inject]
    private IWebEmbedded WebEmbedded
    {
        get;
        set;
    }

    private ElementReference ElementReference
    {
        get;
        set;
    }

    /// <summary>
    /// The X (Twitter) profile URI, in the form <c>https://twitter.com/{<b>userName</b>}</c>.
    /// </summary>
    [Parameter]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    [EditorRequired]
    public string ProfileUrl
    {
        // With the empty default, new Uri throws UriFormatException at first render if ProfileUrl
        // is never set.
        get;
        set;
    } = string.Empty;

    /// <summary>
    /// The call runs after the first render, so the anchor carrying this Id is already in the DOM.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
            await WebEmbedded.EmbedTwitterTimeline(new Uri(ProfileUrl), Id)
                             .ConfigureAwait(false);
    }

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
    /// Gets the ID of the element that is populated by component.
    /// If not specified then the system will generate a unique value that will remain constant for the duration of the control.
    /// </summary>
    [Parameter]
    public string Id
    {
        get;
        set;
    } = Guid.CreateVersion7().ToString("D");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", GenerateInlineStyle());
        builder.AddAttribute(2, "class", CssClasses);

        // Twitter is trashing these embeds, so we're providing this fallback
        builder.AddMarkupContent(3, "<p>This service is temporarily unavailable and has not yet been fixed by X (Twitter).</p>\n    ");

        // The notice paragraph above is rendered on every render, without a condition, and comes
        // before the anchor.
        builder.OpenElement(4, "a");
        // This Id is the same value passed to EmbedTwitterTimeline, so it should be unique on the
        // page.
        builder.AddAttribute(5, "id", Id);
        // The anchor gets no href. The profile URI reaches the provider only through the call in
        // OnAfterRenderAsync.
        builder.AddAttribute(6, "class", TwitterTimelineClass);
        builder.AddElementReferenceCapture(7, value => ElementReference = value);
        builder.CloseElement();
        builder.CloseElement();
    }
}
