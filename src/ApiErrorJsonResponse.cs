/*
 * Error envelope for JSON API replies, defaulting to a failed result with status 500.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;

internal class ApiErrorJsonResponse<TError> : ApiJsonResponseMetadata
{
    /// <summary>
    /// Left out of the serialized JSON when null.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public TError? Errors { get; init; }

    public bool Succeeded { get; init; } = false;

    public int HttpStatusCode { get; init; } = StatusCodes.Status500InternalServerError;
}
