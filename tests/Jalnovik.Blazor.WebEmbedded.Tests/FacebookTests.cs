/*
 * Checks the three Facebook components in bUnit: the markup each renders from its parameters, that
 * the SDK is the only script loaded, and that the embed runs once the mocked module reports the
 * SDK ready. Sizes of zero or below fall back to a width of 350 and leave the height out. An SDK
 * that never becomes ready is polled a fixed ten times, with no embed and no exception.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class FacebookTests : WebEmbeddedTestContext
{
    /// <summary>
    /// The SDK URL exactly as passed to loadScript, fragment included. Each test expects this one
    /// load and no other.
    /// </summary>
    private const string Sdk = "https://connect.facebook.net/en_US/sdk.js#xfbml=1&version=v23.0";

    /// <summary>
    /// Strict interop throws on unplanned calls, so this sets the readiness check to answer true
    /// and lets embedFacebook succeed.
    /// </summary>
    private void SdkIsReady()
    {
        Module.Setup<bool>("isFacebookReady").SetResult(true);
        Module.SetupVoid("embedFacebook").SetVoidResult();
    }

    [Fact]
    public void PageRendersItsDivAndRunsTheEmbedOnceTheSdkIsReady()
    {
        SdkIsReady();

        var cut = Render<EmbeddedFacebookPage>(parameters => parameters
            .Add(p => p.PageUri, "https://www.facebook.com/facebook")
            .Add(p => p.FacebookWidth, 400));

        cut.MarkupMatches("""<div class="fb-page" data-tabs="timeline" data-href="https://www.facebook.com/facebook" data-width="400" data-height="500"></div>""");
        // The embed follows an asynchronous readiness check after render, so the assertion retries
        // until the call appears.
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedFacebook"));
        Assert.Equal([Sdk], LoadedScripts());
    }

    [Fact]
    public void PostRendersItsDivAndRunsTheEmbedOnceTheSdkIsReady()
    {
        SdkIsReady();

        var cut = Render<EmbeddedFacebookPost>(parameters => parameters
            .Add(p => p.PostUri, "https://www.facebook.com/20531316728/posts/10154009990506729/")
            .Add(p => p.FacebookWidth, 500));

        cut.MarkupMatches("""<div class="fb-post" data-href="https://www.facebook.com/20531316728/posts/10154009990506729/" data-width="500"></div>""");
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedFacebook"));
        Assert.Equal([Sdk], LoadedScripts());
    }

    [Fact]
    public void VideoRendersItsDivAndRunsTheEmbedOnceTheSdkIsReady()
    {
        SdkIsReady();

        var cut = Render<EmbeddedFacebookVideo>(parameters => parameters
            .Add(p => p.VideoUri, "https://www.facebook.com/facebook/videos/10153231379946729/"));

        cut.MarkupMatches("""<div class="fb-video" data-href="https://www.facebook.com/facebook/videos/10153231379946729/" data-allowfullscreen="true" data-width="500"></div>""");
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedFacebook"));
        Assert.Equal([Sdk], LoadedScripts());
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(-20, -1)]
    public void WidthFallsBackTo350AndHeightIsLeftOutWhenNotPositive(int width, int height)
    {
        SdkIsReady();

        var page = Render<EmbeddedFacebookPage>(parameters => parameters
            .Add(p => p.PageUri, "https://www.facebook.com/facebook")
            .Add(p => p.FacebookWidth, width)
            .Add(p => p.FacebookHeight, height));
        var post = Render<EmbeddedFacebookPost>(parameters => parameters
            .Add(p => p.PostUri, "https://www.facebook.com/1/posts/2/")
            .Add(p => p.FacebookWidth, width));

        // The page was given width 0 or -20, yet it renders 350 from the default.
        Assert.Equal("350", page.Find("div").GetAttribute("data-width"));
        Assert.False(page.Find("div").HasAttribute("data-height"));
        Assert.Equal("350", post.Find("div").GetAttribute("data-width"));
    }

    [Fact]
    public async Task AnSdkThatNeverGetsReadyMeansNoEmbedAndNoException()
    {
        Module.Setup<bool>("isFacebookReady").SetResult(false);

        await Services.GetRequiredService<IWebEmbedded>().EmbedFacebook();

        // Ten readiness checks are made before the embed is given up. Changing the retry count
        // changes this number.
        Assert.Equal(10, Module.Invocations["isFacebookReady"].Count);
        Assert.Empty(Module.Invocations["embedFacebook"]);
    }
}
