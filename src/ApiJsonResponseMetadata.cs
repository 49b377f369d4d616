/*
 * Base for response envelopes; a null TraceId is left out when serialized.
 */
using System.Text.Json.Serialization;

internal abstract class ApiJsonResponseMetadata
{
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? TraceId { get; init; }
}
