/*
 * Converts integer sizes into Facebook data attributes for the embed components, storing each
 * value as a string in a new dictionary that can be passed straight to AddMultipleAttributes.
 */
namespace Jalnovik.Blazor.WebEmbedded.FacebookJSInterop;

/// <summary>
/// Utility class for building Facebook-specific HTML attributes
/// </summary>
public static class FacebookAttributeBuilder
{
    /// <summary>
    /// Builds width and height attributes for Facebook embeds
    /// </summary>
    /// <returns>Dictionary of attributes for rendering</returns>
    public static Dictionary<string, object> BuildWidthHeightAttributes(int width, int height, int? defaultWidth)
    {
        var attributes = new Dictionary<string, object>();

        // Only a positive width is used; for width 0 and defaultWidth 350 the entry is "350", and
        // with a null default no data-width is added.
        if (width > 0)
        {
            attributes["data-width"] = width.ToString();
        }
        else if(defaultWidth is not null)
        {
            attributes["data-width"] = defaultWidth.ToString();
        }

        // Height has no fallback: 0 or less leaves data-height out.
        if (height > 0)
        {
            attributes["data-height"] = height.ToString();
        }

        return attributes;
    }

    public static Dictionary<string, object> BuildWidthAttributes(int width, int? defaultWidth)
    {
        var attributes = new Dictionary<string, object>();

        if (width > 0)
        {
            attributes["data-width"] = width.ToString();
        }
        else if (defaultWidth is not null)
        {
            attributes["data-width"] = defaultWidth.ToString();
        }

        return attributes;
    }
}
