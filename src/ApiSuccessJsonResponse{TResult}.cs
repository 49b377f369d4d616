/*
 * Success envelope carrying a payload, defaulting to Succeeded true and status 200.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;

internal class ApiSuccessJsonResponse<TResult> : ApiJsonResponseMetadata
{
    /// <summary>
    /// A null payload is left out of the serialized JSON.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public TResult? SuccessResult { get; init; }

    public bool Succeeded { get; init; } = true;

    public int HttpStatusCode { get; init; } = StatusCodes.Status200OK;
}
