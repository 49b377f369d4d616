using System.Diagnostics.CodeAnalysis;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Jalnovik.Blazor.WebEmbedded;

/// <summary>
/// Embeds a LinkedIn Post
/// </summary>
public class EmbeddedLinkedInPost : EmbeddedIFrame
{
}
