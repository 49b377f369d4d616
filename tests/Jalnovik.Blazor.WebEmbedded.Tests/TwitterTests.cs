/*
 * Checks the Twitter and X components: the rendered element carries the Id that the embed call
 * targets, the embed gets that id and the URI as a Uri, widgets.js is the only script loaded, and
 * a timeline without a profile URL throws on render. EmbeddedXPost still renders its markup when
 * its script load fails outside a browser, and it logs that failure and one more on disposal as
 * errors.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class TwitterTests : WebEmbeddedTestContext
{
    private const string Widgets = "https://platform.twitter.com/widgets.js";

    public TwitterTests()
    {
        // Readiness answers true for every test in this class.
        Module.Setup<bool>("isTwitterReady").SetResult(true);
    }

    [Fact]
    public void PostRendersTheBlockquoteCarryingIdAndEmbedsTheTweetIntoIt()
    {
        // Accepting any arguments lets the test read them back from the recorded invocation.
        Module.SetupVoid("embedTwitterPost", _ => true).SetVoidResult();

        var cut = Render<EmbeddedTwitterPost>(parameters => parameters
            .Add(p => p.PostUri, "https://twitter.com/dotnet/status/1790000000000000001")
            .Add(p => p.Id, "tweet"));

        Assert.Equal("https://twitter.com/dotnet/status/1790000000000000001", cut.Find("blockquote#tweet.twitter-tweet a").GetAttribute("href"));
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedTwitterPost"));
        var embed = Module.VerifyInvoke("embedTwitterPost");
        Assert.Equal<object?>(["tweet", new Uri("https://twitter.com/dotnet/status/1790000000000000001")], embed.Arguments);
        // The post loads widgets.js with defer and async true and with forceReload and remove
        // false.
        Assert.Equal<object?>([Widgets, "text/javascript", true, true, false, false], Module.Invocations["loadScript"].Single().Arguments);
    }

    [Fact]
    public void TimelineRendersTheAnchorCarryingIdAndEmbedsTheProfileIntoIt()
    {
        Module.SetupVoid("embedTwitterTimeline", _ => true).SetVoidResult();

        var cut = Render<EmbeddedTwitterTimeline>(parameters => parameters
            .Add(p => p.ProfileUrl, "https://twitter.com/dotnet"));

        // No Id is passed, so the component's own Id is read back and must match both the anchor
        // and the embed call.
        var id = cut.Instance.Id;
        Assert.Equal("twitter-timeline", cut.Find($"a[id='{id}']").ClassName);
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedTwitterTimeline"));
        var embed = Module.VerifyInvoke("embedTwitterTimeline");
        Assert.Equal<object?>([id, new Uri("https://twitter.com/dotnet")], embed.Arguments);
        Assert.Equal([Widgets], LoadedScripts());
    }

    [Fact]
    public void TimelineWithNoProfileUrlFailsAtFirstRender()
    {
        // Rendering without ProfileUrl throws UriFormatException synchronously, before any embed.
        Assert.Throws<UriFormatException>(() => Render<EmbeddedTwitterTimeline>());
    }

    [Fact]
    public async Task XPostRendersWithNoBrowserAndLogsTheFailedScriptLoad()
    {
        var logger = new RecordingLogger<EmbeddedXPost>();
        Services.AddSingleton<ILogger<EmbeddedXPost>>(logger);

        var cut = Render<EmbeddedXPost>(parameters => parameters
            .Add(p => p.PostUrl, "https://x.com/blazor/status/1790000000000000002")
            .Add(p => p.Width, "300px"));

        cut.MarkupMatches("""
            <div style="max-width:100%;width:300px;">
              <blockquote class="twitter-tweet"><p lang="en" dir="ltr"><a href="https://x.com/blazor/status/1790000000000000002"></a></p></blockquote>
            </div>
            """);
        // The load failure is logged asynchronously, so the test waits for its entry before
        // disposing.
        cut.WaitForAssertion(() => Assert.Single(logger.Entries));
        await DisposeComponentsAsync();

        Assert.All(logger.Entries, entry => Assert.Equal((LogLevel.Error, 50000), (entry.Level, entry.EventId.Id)));
        Assert.Contains(Widgets, logger.Entries[0].Message);
        // Disposal adds exactly one more error entry.
        Assert.Equal(2, logger.Entries.Count);
    }
}
