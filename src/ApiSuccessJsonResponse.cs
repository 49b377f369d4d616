/*
 * Success envelope with no payload, defaulting to Succeeded true and status 200.
 */
using Microsoft.AspNetCore.Http;

internal class ApiSuccessJsonResponse : ApiJsonResponseMetadata
{
    public bool Succeeded { get; init; } = true;

    public int HttpStatusCode { get; init; } = StatusCodes.Status200OK;
}
