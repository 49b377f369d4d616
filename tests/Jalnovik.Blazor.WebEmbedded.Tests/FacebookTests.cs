namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class FacebookTests : WebEmbeddedTestContext
{
    [Fact]
    public void PageRendersItsDivAndRunsTheEmbedOnceTheSdkIsReady()
    {
        Module.Setup<bool>("isFacebookReady").SetResult(true);
        Module.SetupVoid("embedFacebook").SetVoidResult();

        var cut = Render<EmbeddedFacebookPage>(parameters => parameters
            .Add(p => p.PageUri, "https://www.facebook.com/facebook")
            .Add(p => p.FacebookWidth, 400));

        cut.MarkupMatches("""<div class="fb-page" data-tabs="timeline" data-href="https://www.facebook.com/facebook" data-width="400" data-height="500"></div>""");
        cut.WaitForAssertion(() => Module.VerifyInvoke("embedFacebook"));
        Assert.Equal(["https://connect.facebook.net/en_US/sdk.js#xfbml=1&version=v23.0"], LoadedScripts());
    }
}
