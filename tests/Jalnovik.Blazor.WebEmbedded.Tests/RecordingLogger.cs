/*
 * A test logger that keeps each Log call's level, event id, formatted message and exception, and
 * each scope state, in lists for tests to inspect.
 */
using Microsoft.Extensions.Logging;

namespace Jalnovik.Blazor.WebEmbedded.Tests;

/// <summary>Keeps every entry and scope it is given.</summary>
public sealed class RecordingLogger<T> : ILogger<T>
{
    /// <summary>
    /// Only IsEnabled reads this. Log records entries regardless, so any filtering depends on the
    /// caller checking first.
    /// </summary>
    public bool Enabled { get; init; } = true;

    public List<(LogLevel Level, EventId EventId, string Message, Exception? Exception)> Entries { get; } = [];

    public List<object> Scopes { get; } = [];

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull
    {
        Scopes.Add(state);
        // Returning null means a scope needs nothing disposed to end it.
        return null;
    }

    public bool IsEnabled(LogLevel logLevel) => Enabled;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) =>
        Entries.Add((logLevel, eventId, formatter(state, exception), exception));
}
