/*
 * Tests the iframe components in bUnit: EmbeddedIFrame's markup, its script loads in order, the
 * indicator removed by the frame's load event, and the scripts unloaded on disposal. It also
 * checks that EmbeddedYouTube keeps its own allow list while taking the caller's sizes.
 */
using Microsoft.AspNetCore.Components.Web;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class IFrameTests : WebEmbeddedTestContext
{
    [Fact]
    public async Task IFrameLoadsItsScriptsInOrderHidesTheIndicatorOnLoadAndUnloadsOnDispose()
    {
        var cut = Render<EmbeddedIFrame>(parameters => parameters
            .Add(p => p.Src, "frame.html")
            .Add(p => p.ScriptSrcs, ["first.js", "second.js"])
            .Add(p => p.LoadingIndicator, "<p id=\"loading\">Loading</p>")
            .AddUnmatched("loading", "lazy"));

        // Width and height default to 550px and 360px and appear both as attributes and in the
        // inline style. Allow is empty when none is given.
        cut.MarkupMatches("""
            <p id="loading">Loading</p>
            <iframe src="frame.html" width="550px" height="360px" style="max-width:100%;width:550px;height:360px;" allow="" loading="lazy"></iframe>
            """);
        cut.WaitForAssertion(() => Assert.Equal(["first.js", "second.js"], LoadedScripts()));

        // Raising onload is what removes the indicator here.
        await cut.Find("iframe").TriggerEventAsync("onload", new ProgressEventArgs());
        Assert.Empty(cut.FindAll("#loading"));

        await DisposeComponentsAsync();
        // Unloads follow the load order: first.js, then second.js.
        Assert.Equal(["first.js", "second.js"], Module.Invocations["unloadScript"].Select(invocation => invocation.Arguments[0]));
    }

    [Fact]
    public void YouTubeKeepsItsFixedAllowOverTheCallers()
    {
        var cut = Render<EmbeddedYouTube>(parameters => parameters
            .Add(p => p.Src, "https://www.youtube.com/embed/dQw4w9WgXcQ")
            .Add(p => p.Allow, "camera")
            .Add(p => p.Width, "640px"));

        var iframe = cut.Find("iframe");
        Assert.Equal("accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture", iframe.GetAttribute("allow"));
        Assert.Equal("640px", iframe.GetAttribute("width"));
        Assert.Equal("360px", iframe.GetAttribute("height"));
    }
}
