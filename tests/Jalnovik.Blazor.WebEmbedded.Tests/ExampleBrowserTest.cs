/*
 * Runs the example as a child dotnet process on a free loopback port and drives a headless
 * Chromium against it through Playwright. Startup polls the site until it answers, and disposal
 * kills the whole process tree. Requests to loopback pass through, the four network scripts in
 * StubFiles are served from files under stubs/, and every other request is aborted, so the run
 * needs no outside network. The single test waits for each component's element to be marked
 * rendered, then checks its text or its iframe attributes.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Playwright;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

/// <summary>
/// Starts the example as the README does, opens it in Debian's chromium with the networks' scripts
/// routed to the stand-ins in stubs/, and checks what each component shows.
/// </summary>
public sealed class ExampleBrowserTest : IAsyncLifetime
{
    /// <summary>
    /// Keys are compared with the request URL cut at the path by GetLeftPart, so any query or
    /// fragment is ignored. For example, the Facebook SDK requested with #xfbml=1&amp;version=v23.0
    /// still matches its key.
    /// </summary>
    private static readonly Dictionary<string, string> StubFiles = new()
    {
        ["https://connect.facebook.net/en_US/sdk.js"] = "facebook-sdk.js",
        ["https://www.instagram.com/embed.js"] = "instagram-embed.js",
        ["https://www.tiktok.com/embed.js"] = "tiktok-embed.js",
        ["https://platform.twitter.com/widgets.js"] = "twitter-widgets.js",
    };

    /// <summary>
    /// Repository root, found by walking up from the test binaries. It serves as the example's
    /// working directory and as the base for stubs/.
    /// </summary>
    private readonly string root = FindRoot();
    /// <summary>
    /// Gathers the example's stdout and stderr. It is locked because both handlers run on pool
    /// threads, and it is read only to report a failed start.
    /// </summary>
    private readonly StringBuilder exampleOutput = new();
    private Process example = default!;
    private string exampleUrl = default!;

    public async Task InitializeAsync()
    {
        // Binding port 0 lets the OS pick a free port. The listener is then stopped so that the
        // example can bind that port itself.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        exampleUrl = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();

        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
        // --urls gets the address without its trailing slash, while exampleUrl keeps the slash for
        // the HTTP probe and for page navigation.
        foreach (var argument in new[] { "run", "--project", "example", "--urls", exampleUrl.TrimEnd('/') })
        {
            start.ArgumentList.Add(argument);
        }
        example = Process.Start(start)!;
        example.OutputDataReceived += (_, e) => { lock (exampleOutput) exampleOutput.AppendLine(e.Data); };
        example.ErrorDataReceived += (_, e) => { lock (exampleOutput) exampleOutput.AppendLine(e.Data); };
        // Reading starts only after both handlers are attached, so no early line is dropped.
        example.BeginOutputReadLine();
        example.BeginErrorReadLine();

        using var http = new HttpClient();
        // Polls every 500 ms for up to five minutes, because dotnet run may build the example
        // before serving it.
        var deadline = DateTime.UtcNow.AddMinutes(5);
        while (true)
        {
            try
            {
                (await http.GetAsync(exampleUrl)).EnsureSuccessStatusCode();
                return;
            }
            catch (HttpRequestException) when (!example.HasExited && DateTime.UtcNow < deadline)
            {
                await Task.Delay(500);
            }
            catch (HttpRequestException exception)
            {
                // The lock keeps the handlers from appending to the output while it is copied into
                // the message.
                lock (exampleOutput) throw new InvalidOperationException("The example did not start:\n" + exampleOutput, exception);
            }
        }
    }

    public async Task DisposeAsync()
    {
        // dotnet run starts the example as its own child process, so the whole tree is killed to
        // stop the server too.
        example.Kill(entireProcessTree: true);
        await example.WaitForExitAsync();
        example.Dispose();
    }

    [Fact]
    public async Task ExampleShowsEveryComponentRenderedFromItsOwnInput()
    {
        using var playwright = await Playwright.CreateAsync();
        await using var browser = await playwright.Chromium.LaunchAsync(new()
        {
            ExecutablePath = "/usr/bin/chromium",
            Headless = true,
            Args = ["--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run", "--disable-background-networking", "--disable-component-update", "--disable-sync"],
        });
        var page = await browser.NewPageAsync();
        await page.RouteAsync("**/*", async route =>
        {
            var url = new Uri(route.Request.Url);
            if (url.IsLoopback)
            {
                await route.ContinueAsync();
            }
            else if (StubFiles.TryGetValue(url.GetLeftPart(UriPartial.Path), out var stub))
            {
                await route.FulfillAsync(new() { Path = Path.Combine(root, "stubs", stub), ContentType = "text/javascript" });
            }
            else
            {
                // Any other external request fails at once instead of waiting on the network.
                await route.AbortAsync();
            }
        });
        await page.GotoAsync(exampleUrl);

        // Waits up to 60 seconds for an element that matches the selector and also carries
        // data-rendered, then returns its visible text. A timeout fails the test.
        async Task<string> Rendered(string selector)
        {
            var element = page.Locator(selector + "[data-rendered]");
            await element.WaitForAsync(new() { Timeout = 60_000 });
            return await element.InnerTextAsync();
        }

        Assert.Contains("page https://www.facebook.com/facebook 340x500", await Rendered(".fb-page"));
        Assert.Contains("post https://www.facebook.com/20531316728/posts/10154009990506729/ 500", await Rendered(".fb-post"));
        Assert.Contains("video https://www.facebook.com/facebook/videos/10153231379946729/ 500", await Rendered(".fb-video"));
        Assert.Contains("Instagram https://www.instagram.com/p/C1a2b3c4d5e/", await Rendered("blockquote[data-instgrm-permalink*='/p/']"));
        Assert.Contains("Instagram https://www.instagram.com/reel/C9z8y7x6w5v/", await Rendered("blockquote[data-instgrm-permalink*='/reel/']"));
        Assert.Contains("TikTok hashtag blazor", await Rendered("blockquote[data-tag-id]"));
        Assert.Contains("TikTok profile tiktok", await Rendered("blockquote[data-unique-id]"));
        Assert.Contains("TikTok sound original-sound-7012345678901234567", await Rendered("blockquote[data-music-id]"));
        Assert.Contains("TikTok video 7106594312292453675", await Rendered("blockquote[data-video-id]"));
        Assert.Contains("Tweet 1790000000000000001", await Rendered("#twitter-post"));
        Assert.Contains("Timeline of @dotnet", await Rendered("#twitter-timeline"));
        Assert.Contains("Tweet 1790000000000000002", await Rendered("blockquote:has(a[href^='https://x.com/'])"));

        // The YouTube and LinkedIn embeds are found as iframes by their src and checked only by
        // attribute.
        var youTube = page.Locator("iframe[src='https://www.youtube.com/embed/dQw4w9WgXcQ']");
        Assert.Equal("accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture", await youTube.GetAttributeAsync("allow"));
        Assert.Equal("570px", await page.Locator("iframe[src*='linkedin.com']").GetAttributeAsync("height"));

        // The loading indicator is detached once the frame has loaded, so the frame's width and
        // its script are checked only after that.
        await page.Locator("#frame-loading").WaitForAsync(new() { State = WaitForSelectorState.Detached });
        Assert.Equal("550px", await page.Locator("iframe[src='frame.html']").GetAttributeAsync("width"));
        // The page's script is expected to set data-frame-script to ran on the root element.
        await page.WaitForFunctionAsync("document.documentElement.dataset.frameScript === 'ran'");
    }

    /// <summary>
    /// Walks up to the folder that holds the solution file. If no ancestor holds it, Parent becomes
    /// null and the loop throws NullReferenceException.
    /// </summary>
    private static string FindRoot()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(directory.FullName, "Jalnovik.Blazor.WebEmbedded.slnx")))
        {
            directory = directory.Parent!;
        }
        return directory.FullName;
    }
}
