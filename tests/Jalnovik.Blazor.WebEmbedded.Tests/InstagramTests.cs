/*
 * Checks the Instagram post and reel components: the wrapper style built from size parameters, the
 * blockquote's permalink, the single embed.js load and the embed call. The constructor makes the
 * mocked module report Instagram ready for every test.
 */
namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class InstagramTests : WebEmbeddedTestContext
{
    public InstagramTests()
    {
        Module.Setup<bool>("isInstagramReady").SetResult(true);
        Module.SetupVoid("embedInstagramPost").SetVoidResult();
    }

    [Fact]
    public void PostRendersItsBlockquoteAndRunsTheEmbed()
    {
        var cut = Render<EmbeddedInstagramPost>(parameters => parameters
            .Add(p => p.PostUri, "https://www.instagram.com/p/C1a2b3c4d5e/")
            .Add(p => p.Width, "400px")
            .Add(p => p.Padding, "8px"));

        // Max-width defaults to 100% and is joined by the given width and padding. The blockquote
        // carries version 14 and the captioned flag.
        cut.MarkupMatches("""
            <div style="max-width:100%;width:400px;padding:8px;">
              <blockquote class="instagram-media" data-instgrm-captioned data-instgrm-permalink="https://www.instagram.com/p/C1a2b3c4d5e/" data-instgrm-version="14"></blockquote>
            </div>
            """);
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedInstagramPost"));
        Assert.Equal(["https://www.instagram.com/embed.js"], LoadedScripts());
    }

    [Fact]
    public void ReelRendersItsBlockquoteAndRunsTheEmbed()
    {
        var cut = Render<EmbeddedInstagramReel>(parameters => parameters
            .Add(p => p.PostUri, "https://www.instagram.com/reel/C9z8y7x6w5v/")
            .Add(p => p.MaxWidth, "")
            .Add(p => p.CssClasses, "reel"));

        var wrapper = cut.Find("div.reel");
        Assert.Equal("", wrapper.GetAttribute("style"));
        Assert.Equal("https://www.instagram.com/reel/C9z8y7x6w5v/", wrapper.QuerySelector("blockquote.instagram-media")!.GetAttribute("data-instgrm-permalink"));
        // A reel uses the same embedInstagramPost call as a post.
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedInstagramPost"));
        Assert.Equal(["https://www.instagram.com/embed.js"], LoadedScripts());
    }
}
