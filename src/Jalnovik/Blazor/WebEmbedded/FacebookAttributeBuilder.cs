/*
 * Builds case-insensitive dictionaries of HTML data attributes for sizing Facebook embeds,
 * formatting numbers with the invariant culture so the output is the same in every locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Jalnovik.Blazor.WebEmbedded
{
    internal static class FacebookAttributeBuilder
    {
        public static Dictionary<string, object> BuildWidthAttributes(int width, int? minWidth = 350)
        {
            var attributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            // Width is emitted only when no minimum is given or the width meets it. For example,
            // width 300 with the default minimum of 350 yields an empty dictionary.
            if (minWidth is null || width >= minWidth)
            {
                attributes["data-width"] = width.ToString(CultureInfo.InvariantCulture);
            }

            return attributes;
        }

        public static Dictionary<string, object> BuildWidthHeightAttributes(int width, int height, int? minWidth = 350)
        {
            var attributes = BuildWidthAttributes(width, minWidth);
            // Height is always added, even when the width was dropped.
            attributes["data-height"] = height.ToString(CultureInfo.InvariantCulture);

            return attributes;
        }
    }
}
