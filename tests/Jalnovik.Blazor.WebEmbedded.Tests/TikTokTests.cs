/*
 * Checks the four TikTok components: each renders a tiktok-embed blockquote whose id attribute
 * comes from its parameter, loads only embed.js and calls embedTikTok. Sound and video ids are
 * taken from the URI's path, and a URI in another shape gives no id attribute at all.
 */
namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class TikTokTests : WebEmbeddedTestContext
{
    public TikTokTests()
    {
        Module.SetupVoid("embedTikTok").SetVoidResult();
    }

    /// <summary>
    /// Shared check: waits for the embed call, asserts that embed.js was the only script loaded,
    /// then returns the blockquote for the per-component asserts.
    /// </summary>
    private AngleSharp.Dom.IElement EmbedsFromScript<TComponent>(IRenderedComponent<TComponent> cut) where TComponent : Microsoft.AspNetCore.Components.IComponent
    {
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedTikTok"));
        Assert.Equal(["https://www.tiktok.com/embed.js"], LoadedScripts());
        return cut.Find("blockquote.tiktok-embed");
    }

    [Fact]
    public void HashtagRendersItsTag()
    {
        var blockquote = EmbedsFromScript(Render<EmbeddedTikTokHashtag>(parameters => parameters.Add(p => p.HashTag, "blazor")));

        Assert.Equal("blazor", blockquote.GetAttribute("data-tag-id"));
        Assert.Equal("https://www.tiktok.com/tag/blazor", blockquote.GetAttribute("cite"));
    }

    [Fact]
    public void ProfileRendersItsUniqueId()
    {
        var blockquote = EmbedsFromScript(Render<EmbeddedTikTokProfile>(parameters => parameters.Add(p => p.UniqueId, "tiktok")));

        Assert.Equal("tiktok", blockquote.GetAttribute("data-unique-id"));
        // A profile's cite puts @ before the id.
        Assert.Equal("https://www.tiktok.com/@tiktok", blockquote.GetAttribute("cite"));
    }

    [Fact]
    public void SoundRendersTheIdTakenFromItsUri()
    {
        var blockquote = EmbedsFromScript(Render<EmbeddedTikTokSound>(parameters => parameters
            .Add(p => p.SoundUri, "https://www.tiktok.com/music/original-sound-7012345678901234567")));

        // From .../music/original-sound-7012345678901234567 the id is the whole segment after
        // /music/, text included.
        Assert.Equal("original-sound-7012345678901234567", blockquote.GetAttribute("data-music-id"));
        Assert.Equal("music", blockquote.GetAttribute("data-embed-type"));
    }

    [Fact]
    public void VideoRendersTheIdTakenFromItsUri()
    {
        var blockquote = EmbedsFromScript(Render<EmbeddedTikTokVideo>(parameters => parameters
            .Add(p => p.VideoUri, "https://www.tiktok.com/@tiktok/video/7106594312292453675")));

        // The digits after /video/ become the id, while cite keeps the full URI.
        Assert.Equal("7106594312292453675", blockquote.GetAttribute("data-video-id"));
        Assert.Equal("https://www.tiktok.com/@tiktok/video/7106594312292453675", blockquote.GetAttribute("cite"));
    }

    [Fact]
    public void AUriNotInTheExpectedFormGivesNoId()
    {
        // A /tag/ URI for a sound and a /photo/ URI for a video do not match the expected shape.
        var sound = Render<EmbeddedTikTokSound>(parameters => parameters.Add(p => p.SoundUri, "https://www.tiktok.com/tag/music"));
        var video = Render<EmbeddedTikTokVideo>(parameters => parameters.Add(p => p.VideoUri, "https://www.tiktok.com/@tiktok/photo/7106594312292453675"));

        Assert.False(sound.Find("blockquote").HasAttribute("data-music-id"));
        Assert.False(video.Find("blockquote").HasAttribute("data-video-id"));
    }
}
