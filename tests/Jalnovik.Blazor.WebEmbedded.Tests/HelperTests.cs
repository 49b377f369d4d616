/*
 * Tests helpers directly: the Facebook size attribute builder, the library's logging extensions
 * (called through the Log alias and recorded by RecordingLogger), the operation scope, and that
 * disposing an unused WebEmbeddedJSRuntime imports no module.
 */
using Jalnovik.Blazor.JSInterop;
using Microsoft.Extensions.Logging;
using Log = Jalnovik.ComponentModel.Blazor.Logging.LoggerExtensions;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class HelperTests : WebEmbeddedTestContext
{
    [Fact]
    public void FacebookAttributeBuilderUsesPositiveSizesAndLeavesWidthOutWithNoDefault()
    {
        // Positive sizes become strings. With 0 and 0 and no default, nothing at all is emitted,
        // so a non-positive width only appears when a default is given.
        Assert.Equal(new Dictionary<string, object> { ["data-width"] = "600", ["data-height"] = "300" }, FacebookJSInterop.FacebookAttributeBuilder.BuildWidthHeightAttributes(600, 300, 350));
        Assert.Empty(FacebookJSInterop.FacebookAttributeBuilder.BuildWidthHeightAttributes(0, 0, null));
        Assert.Empty(FacebookJSInterop.FacebookAttributeBuilder.BuildWidthAttributes(-1, null));
    }

    [Fact]
    public void EachLevelLogsWithItsFixedEventIdAndOnlyCriticalSkipsTheEnabledCheck()
    {
        var logger = new RecordingLogger<HelperTests>();
        var error = new InvalidOperationException();
        Log.LogTrace(logger, "trace");
        Log.LogDebug(logger, "debug");
        Log.LogInfo(logger, "info");
        // The braces come back verbatim, so the message is not parsed as a template.
        Log.LogWarning(logger, "warning {not a placeholder}");
        Log.LogError(logger, error, "error");
        Log.LogCritical(logger, null, "critical");

        // Event ids step by 10000 per level, from Trace at 10000 to Critical at 60000.
        Assert.Equal(
            [(LogLevel.Trace, 10000, "trace"), (LogLevel.Debug, 20000, "debug"), (LogLevel.Information, 30000, "info"),
             (LogLevel.Warning, 40000, "warning {not a placeholder}"), (LogLevel.Error, 50000, "error"), (LogLevel.Critical, 60000, "critical")],
            logger.Entries.Select(entry => (entry.Level, entry.EventId.Id, entry.Message)));
        Assert.Same(error, logger.Entries[4].Exception);

        // With IsEnabled false the Error entry is dropped but Critical is still written, so
        // Critical is the only level that checks nothing first.
        var disabled = new RecordingLogger<HelperTests> { Enabled = false };
        Log.LogError(disabled, error, "error");
        Log.LogCritical(disabled, error, "critical");
        Assert.Equal([LogLevel.Critical], disabled.Entries.Select(entry => entry.Level));
    }

    [Fact]
    public void OperationScopeCarriesTheOperationNameAndId()
    {
        var logger = new RecordingLogger<HelperTests>();
        var operationId = Guid.NewGuid();

        Log.BeginOperationScope(logger, "Embed", operationId);

        // The scope state is a single key-value collection that holds both the name and the id.
        var values = Assert.IsAssignableFrom<IEnumerable<KeyValuePair<string, object?>>>(Assert.Single(logger.Scopes));
        Assert.Contains(new KeyValuePair<string, object?>("OperationName", "Embed"), values);
        Assert.Contains(new KeyValuePair<string, object?>("OperationId", operationId), values);
    }

    [Fact]
    public async Task WebEmbeddedJSRuntimeImportsNoModuleJustToDisposeIt()
    {
        // Built by hand around a fresh injector that has not yet made any call.
        var webEmbedded = new WebEmbeddedJSRuntime(JSInterop.JSRuntime, new DomFileInjector(JSInterop.JSRuntime));

        await webEmbedded.DisposeAsync();

        // No import was recorded, so disposal left the module untouched.
        Assert.Empty(JSInterop.Invocations["import"]);
    }
}
