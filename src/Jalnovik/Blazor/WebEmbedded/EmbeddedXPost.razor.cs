/*
 * Renders an embedded X post: after the first render it asks BlazorBrowserUtils to load the
 * widgets script asynchronously with uniqueness requested, and on disposal it asks the same helper
 * to unload that script. The layout parameters are turned into a CSS declaration string by
 * GenerateInlineStyle.
 */
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Jalnovik.Blazor.JSInterop;
using Jalnovik.ComponentModel.Blazor;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Renders an embedded X (Twitter) post.
/// </summary>
/// <remarks>
/// The component loads Twitter's widgets script once per page and
/// produces a <c>blockquote</c> with class <c>twitter-tweet</c> referencing the
/// desired status URL.  The script is unloaded when the component is disposed.
/// </remarks>
[InlineStyleParameters]
public partial class EmbeddedXPost : ComponentBase, IAsyncDisposable {

  const string TwitterWidgetJs = WebEmbeddedScriptUrls.Twitter.Widget;
  const string TwitterTweetClass = "twitter-tweet";

  [Inject]
  public ILogger<EmbeddedXPost> Logger { get; set; } = null!;

  protected override async Task OnAfterRenderAsync(bool firstRender) {
    // Loads only on the first render, so later re-renders send no further load requests.
    if (firstRender)
      _ = await BlazorBrowserUtils.LoadJavaScriptFileAsync(TwitterWidgetJs, "text/javascript", loadAsync: true, ensureUnique: true, Logger).ConfigureAwait(false);
  }

  public async ValueTask DisposeAsync() {
    // The unload runs on every disposal, even if the load never finished, and its result is
    // discarded.
    _ = await BlazorBrowserUtils.UnloadJavaScriptFileAsync(TwitterWidgetJs, Logger).ConfigureAwait(false);
  }

  [Parameter, EditorRequired]
  public string PostUrl { get; set; } = string.Empty;

  /// <summary>
  /// Because of this default, max-width is always emitted unless the caller sets it to null or
  /// empty.
  /// </summary>
  [Parameter]
  public string MaxWidth { get; set; } = "100%";

  [Parameter]
  public string? Width { get; set; }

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
  /// Null or empty values are skipped, and the others are appended verbatim in a fixed order; for
  /// example, Width="300px" and Margin="1em" give "max-width:100%;width:300px;margin:1em;".
  /// </summary>
  public string GenerateInlineStyle() {
    var sb = new StringBuilder();
    if (!string.IsNullOrEmpty(MaxWidth))
      _ = sb.Append($"max-width:{MaxWidth};");
    if (!string.IsNullOrEmpty(Width))
      _ = sb.Append($"width:{Width};");
    if (!string.IsNullOrEmpty(MaxHeight))
      _ = sb.Append($"max-height:{MaxHeight};");
    if (!string.IsNullOrEmpty(Height))
      _ = sb.Append($"height:{Height};");
    if (!string.IsNullOrEmpty(Padding))
      _ = sb.Append($"padding:{Padding};");
    if (!string.IsNullOrEmpty(Margin))
      _ = sb.Append($"margin:{Margin};");
    return sb.ToString();
  }
}
