/*
 * Renders an X (Twitter) post embed as a styled wrapper div. Inside it is a blockquote with id Id,
 * holding a paragraph whose link points at PostUri. After the first render, the parsed PostUri and
 * the same Id are passed to the injected IWebEmbedded service so it can locate the element this
 * component rendered. Id defaults to a new version-7 GUID for each instance, which keeps several
 * posts on one page apart unless a caller supplies its own value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Jalnovik.ComponentModel.Blazor;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Displays a raw <c>&lt;blockquote&gt;</c> that embeds an <b>X (Twitter)</b> post.
/// </summary>
[InlineStyleParameters]
[DomIdParameters]
public class EmbeddedTwitterPost : ComponentBase, IDomIdParameters, IInlineStyleParameters
{
    /// <summary>
    /// This class name is written onto the blockquote in BuildRenderTree.
    /// </summary>
    private const string TwitterTweetClass = "twitter-tweet";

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
    /// The X (Twitter) post URI, in the form <c>https://twitter.com/{<b>userName</b>}/status/{<b>tweetId</b>}</c>.
    /// </summary>
    [Parameter]
    [StringSyntax(StringSyntaxAttribute.Uri)]
    [EditorRequired]
    public string PostUri
    {
        get;
        set;
    }

    /// <summary>
    /// new Uri throws if PostUri is null, relative or malformed, and the exception surfaces from
    /// this lifecycle method. Embedding starts only after the first render, when the blockquote
    /// carrying Id is in the DOM.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
            await WebEmbedded.EmbedTwitterPost(new Uri(PostUri), Id)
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

    /// <summary>
    /// Each non-null, non-empty parameter adds one declaration ending in ';', in a fixed order;
    /// MaxWidth's default alone gives "max-width:100%;".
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
    /// Gets the ID of the element that is populated by component.
    /// If not specified then the system will generate a unique value that will remain constant for the duration of the control.
    /// </summary>
    [Parameter]
    public string Id
    {
        get;
        set;
    } = Guid.CreateVersion7().ToString("D");

    /// <summary>
    /// The blockquote's id must equal the Id handed to EmbedTwitterPost. The four CloseElement
    /// calls close a, p, blockquote and div in that order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", GenerateInlineStyle());
        builder.AddAttribute(2, "class", CssClasses);

        builder.OpenElement(3, "blockquote");
        builder.AddAttribute(4, "class", TwitterTweetClass);
        builder.AddAttribute(5, "id", Id);
        builder.OpenElement(6, "p");
        builder.AddAttribute(7, "lang", "en");
        builder.AddAttribute(8, "dir", "ltr");
        builder.OpenElement(9, "a");
        builder.AddAttribute(10, "href", PostUri);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
