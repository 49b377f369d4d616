/*
 * Provides ILogger extension methods: a scope helper built once with LoggerMessage.DefineScope,
 * and one logging method per level whose bodies are generated from the LoggerMessage attributes.
 * Each level has its own fixed event id, from 10000 for trace up to 60000 for critical, and the
 * message text is passed through the single {message} placeholder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Jalnovik.ComponentModel.Blazor.Logging;

/// <summary>
/// Provides high-performance logging methods and other utility methods for <see cref="ILogger"/>.
/// </summary>
/// <remarks>
/// Instead of LoggerMessage.Define, this stipulates customizable events via strings.
/// All customized events have predefined EventIds that are
/// not customizable from within Jalnovik.
/// </remarks>
[ExcludeFromCodeCoverage]
public static partial class LoggerExtensions
{
    /// <summary>
    /// The delegate is created once and reused, so each call only supplies the operation name and
    /// id; dispose the returned scope, typically with using, to end it.
    /// </summary>
    private static readonly Func<ILogger, string, Guid, IDisposable> OperationLogScope = LoggerMessage.DefineScope<string, Guid>(
        "OperationName: {OperationName}, OperationId: {OperationId}");

    public static IDisposable BeginOperationScope(this ILogger logger,
        string operationName,
        Guid operationId)
        => OperationLogScope(logger, operationName, operationId);

    [LoggerMessage(Message = "{message}", Level = LogLevel.Trace, EventId = 10000, EventName = "GenericTraceLog", SkipEnabledCheck = false)]
    public static partial void LogTrace(this ILogger logger, string message, Exception? exception = null);

    [LoggerMessage(Message = "{message}", Level = LogLevel.Debug, EventId = 20000, EventName = "GenericDebugLog", SkipEnabledCheck = false)]
    public static partial void LogDebug(this ILogger logger, string message, Exception? exception = null);

    [LoggerMessage(Message = "{message}", Level = LogLevel.Information, EventId = 30000, EventName = "GenericInformationLog", SkipEnabledCheck = false)]
    public static partial void LogInfo(this ILogger logger, string message, Exception? exception = null);

    [LoggerMessage(Message = "{message}", Level = LogLevel.Warning, EventId = 40000, EventName = "GenericWarningLog", SkipEnabledCheck = false)]
    public static partial void LogWarning(this ILogger logger, string message, Exception? exception = null);

    /// <summary>
    /// The exception is required at this level and the message defaults to an empty string.
    /// </summary>
    [LoggerMessage(Message = "{message}", Level = LogLevel.Error, EventId = 50000, EventName = "GenericErrorLog", SkipEnabledCheck = false)]
    public static partial void LogError(this ILogger logger, Exception exception, string message = "");

    /// <summary>
    /// Unlike the other levels, SkipEnabledCheck is true here, so the generated method does not
    /// test IsEnabled before logging.
    /// </summary>
    [LoggerMessage(Message = "{message}", Level = LogLevel.Critical, EventId = 60000, EventName = "GenericCriticalLog", SkipEnabledCheck = true)]
    public static partial void LogCritical(this ILogger logger, Exception? exception, string message = "");
}
