#nullable enable

using Microsoft.AspNetCore.Components;

using Jalnovik.ComponentModel;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json.Serialization;

internal static class UriUtils
{


    /// <summary>
    /// Creates a mailto URI with the specified email address, subject, and body.
    /// </summary>
    /// <param name="subject">The subject of the email.</param>
    /// <param name="body">The body content of the email.</param>
    /// <param name="recipients">The comma-separated list of recipients (optional).</param>
    /// <param name="cc">The comma-separated list of cc (optional).</param>
    /// <param name="bcc">The comma-separated list of bcc (optional).</param>
    /// <returns>A URI representing the mailto link.</returns>
    public static string CreateEmailUri(string subject, string body, string recipients="", string cc="", string bcc="")
    {
        // Property order of the anonymous object fixes the parameter order: cc, bcc, subject,
        // body. Empty values are dropped by the query builder, so only the fields that were given
        // appear.
        string queryString = new { cc, bcc, subject, body }.ToQueryString();
        // The "?" is added only when a query string exists. With no recipients and no fields the
        // result is just "mailto:".
        return string.Join('?', new[] { $"mailto:{recipients}", queryString }.Where(s => !string.IsNullOrWhiteSpace(s)));
    }


    /// <summary>
    /// Create a URI that opens the default SMS application with a pre-filled message or with a pre-filled phone number and message
    /// </summary>
    /// <param name="body">The text message body. This parameter is required.</param>
    /// <param name="phoneNumber">The phone number to pre-fill in the message. This parameter is optional.</param>
    /// <returns>A URL that can be used to open the default SMS application with the specified message or with the specified phone number and message.</returns>
    public static string CreateSmsUri(string body, string phoneNumber="")
    {
        // The "?&" prefix makes the query start with an empty pair before body. The body is
        // escaped, so "&", "#" and "%" stay part of the message.
        body = !string.IsNullOrWhiteSpace(body) ? $"?&body={Uri.EscapeDataString(body)}" : string.Empty;
        
        // When a phone number is given, a ";" separates it from the body part, e.g.
        // "sms:123;?&body=hi". Without one the result is "sms:?&body=hi".
        return !string.IsNullOrWhiteSpace(phoneNumber) ? $"sms:{phoneNumber};{body}" : $"sms:{phoneNumber}{body}";
    }

    /// <summary>
    /// Creates a tel URI with the specified phone number and optional extension numbers.
    /// <para>The format of the tel URI is as follows:</para>
    /// <para>tel:{phoneNumber};{extensionNumber1};{extensionNumber2};{...}</para>
    /// <para>{phoneNumber} is the phone number to be called.</para>
    /// <para>{extensionNumber1}, {extensionNumber2}, {...} are the extension numbers to be dialed after the phone number.</para>
    /// </summary>
    /// <param name="phoneNumber">The phone number to be called.</param>
    /// <param name="extensionNumbers">The extension numbers to be dialed after the phone number (optional).</param>
    /// <returns>A tel URI representing the specified phone number and extension numbers.</returns>
    public static string CreateTelUri(string phoneNumber, params string[] extensionNumbers)
    {
        // Blank extensions are skipped, so tel:{number} gets no trailing ";" when all extensions
        // are empty.
        string extLine = string.Join(';', extensionNumbers.Where(s => !string.IsNullOrWhiteSpace(s)));
        if (!string.IsNullOrWhiteSpace(extLine))
        {
            return $"tel:{phoneNumber};{extLine}";
        }
        else
        {
            return $"tel:{phoneNumber}";
        }
    }


    /// <summary>
    /// Creates a URI with the specified relative URI and a query string parsed from the specified object.
    /// </summary>
    /// <param name="baseAddress">The base URI.</param>
    /// <param name="relativeUri">The relative URI to be used for the new URI.</param>
    /// <param name="queryString">The query string to be used for the new URI.</param>
    /// <returns>A new URI with the specified relative URI and a query string parsed from the specified object.</returns>
    public static Uri CreateUri(this Uri baseAddress, Uri relativeUri, string queryString)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        // This reads relativeUri before the null check below, so a null relativeUri throws
        // NullReferenceException here.
        if (relativeUri.IsAbsoluteUri)
        {
            throw new ArgumentException("relativeUri must be relative URI", nameof(relativeUri));
        }

        if (relativeUri is not null)
        {

            // The base path keeps no trailing slash and the relative part no leading slash, so
            // joining with a single "/" never produces "//". For example "/api/" and "/users" give
            // "/api/users". Blank segments are dropped so an empty relative part leaves the base
            // path unchanged.
            var segments = new[] { baseAddress.AbsolutePath.TrimEnd('/'), relativeUri.ToString().TrimStart('/') };
            var joinedPath = string.Join("/", segments.Where(s => !string.IsNullOrWhiteSpace(s)));
            // The joined path starts with "/" when the base path is non-empty, so it replaces the
            // base path instead of being resolved against its last segment.
            var joinedUri = new Uri(baseAddress, joinedPath);
            // ConstructUri keeps the scheme, host and port from the URL but replaces the path and
            // the query. Any query or fragment already on the base address is discarded; a query
            // on the relative part is kept ahead of the given one.
            return ConstructUri(joinedUri.AbsoluteUri, joinedUri.AbsolutePath, string.Join('&', new[] { joinedUri.Query.TrimStart('?'), queryString }.Where(s => !string.IsNullOrEmpty(s))));
        }

        return ConstructUri(baseAddress.AbsoluteUri, baseAddress.AbsolutePath, queryString);
    }



    /// <summary>
    /// Creates a URI with the specified query string parsed from the specified object.
    /// </summary>
    /// <param name="baseAddress">The base URI.</param>
    /// <param name="queryObject">An object containing query parameters.</param>
    /// <param name="flattening">A boolean value indicating whether nested objects should be flattened.</param>
    public static Uri CreateUri(this Uri baseAddress, object? queryObject = null, bool flattening = true)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        var url = baseAddress.AbsoluteUri;
        var path = baseAddress.AbsolutePath;
        var query = queryObject?.ToQueryString(flattening) ?? string.Empty;
        return ConstructUri(url, path, query);
    }


    /// <summary>
    /// Creates a URI with the specified relative URI and a query string parsed from the specified object.
    /// </summary>
    /// <param name="baseAddress">The base URI.</param>
    /// <param name="relativeUri">The relative URI to be used for the new URI.</param>
    /// <param name="queryObject">An object containing query parameters.</param>
    /// <param name="flattening">A boolean value indicating whether nested objects should be flattened.</param>
    public static Uri CreateUri(this Uri baseAddress, Uri relativeUri, object? queryObject = null, bool flattening = true)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        if (relativeUri.IsAbsoluteUri)
        {
            throw new ArgumentException("relativeUri must be relative URI", nameof(relativeUri));
        }

        if (relativeUri is not null)
        {
            var segments = new[] { baseAddress.AbsolutePath.TrimEnd('/'), relativeUri.ToString().TrimStart('/') };
            var joinedPath = string.Join("/", segments.Where(s => !string.IsNullOrWhiteSpace(s)));
            var joinedUri = new Uri(baseAddress, joinedPath);
            var url = joinedUri.AbsoluteUri;
            var path = joinedUri.AbsolutePath;
            var query = string.Join('&', new[] { joinedUri.Query.TrimStart('?'), queryObject?.ToQueryString(flattening) }.Where(s => !string.IsNullOrEmpty(s)));
            return ConstructUri(url, path, query);
        }
        else
        {
            var url = baseAddress.AbsoluteUri;
            var path = baseAddress.AbsolutePath;
            var query = queryObject?.ToQueryString(flattening) ?? string.Empty;
            return ConstructUri(url, path, query);
        }


    }

    /// <summary>
    /// Creates a URI with the specified query string parsed from the specified object.
    /// </summary>
    /// <param name="baseAddress">The base URI.</param>
    /// <param name="relativeUri">The relative URI to be used for the new URI.</param>
    /// <param name="queryObject">An object containing query parameters.</param>
    /// <param name="flattening">A boolean value indicating whether nested objects should be flattened.</param>
    /// <returns>A new URI with the query string parsed from the specified object.</returns>
    public static Uri CreateUri(this Uri baseAddress, [StringSyntax("Uri")] string relativeUri, object? queryObject = null, bool flattening = true)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        // A relative string that is really absolute throws UriFormatException here, before the
        // relative check in the Uri overload.
        var relativeUriSegment = new Uri(relativeUri, UriKind.Relative);
        return baseAddress.CreateUri(relativeUriSegment, queryObject, flattening);
    }

    /// <summary>
    /// Creates a URI with the specified query string parsed from the specified object.
    /// </summary>
    /// <param name="baseAddress">The base URI.</param>
    /// <param name="queryObject">An object containing query parameters.</param>
    /// <param name="flattening">A boolean value indicating whether nested objects should be flattened.</param>
    public static Uri CreateUri([StringSyntax("Uri")] string baseAddress, object? queryObject = null, bool flattening = true)
    {
        var baseUri = new Uri(baseAddress);
        return baseUri.CreateUri(queryObject, flattening);
    }


    /// <summary>
    /// Creates a URI with the specified query string parsed from the specified object.
    /// </summary>
    /// <param name="baseAddress">The base URI.</param>
    /// <param name="relativeUri">The relative URI to be used for the new URI.</param>
    /// <param name="queryObject">An object containing query parameters.</param>
    public static Uri CreateUri([StringSyntax("Uri")] string baseAddress, [StringSyntax("Uri")] string relativeUri, object? queryObject = null, bool flattening = true)
    {
        var baseUri = new Uri(baseAddress);
        var relativeUriSegment = new Uri(relativeUri, UriKind.Relative);
        return baseUri.CreateUri(relativeUriSegment, queryObject, flattening);
    }

    public static Uri CreateUri(this Uri baseAddress, IDictionary<string, object?>? queryDictionary)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        var url = baseAddress.AbsoluteUri;
        var path = baseAddress.AbsolutePath;
        var query = queryDictionary?.CreateQueryString() ?? string.Empty;
        return ConstructUri(url, path, query);
    }

    public static Uri CreateUri(this Uri baseAddress, Uri relativeUri, IDictionary<string, object?>? queryDictionary)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        if (relativeUri.IsAbsoluteUri)
        {
            throw new ArgumentException("relativeUri must be relative URI", nameof(relativeUri));
        }

        if (relativeUri is not null)
        {
            var segments = new[] { baseAddress.AbsolutePath.TrimEnd('/'), relativeUri.ToString().TrimStart('/') };
            var joinedPath = string.Join("/", segments.Where(s => !string.IsNullOrWhiteSpace(s)));
            var joinedUri = new Uri(baseAddress, joinedPath);
            var url = joinedUri.AbsoluteUri;
            var path = joinedUri.AbsolutePath;
            var query = string.Join('&', new[] { joinedUri.Query.TrimStart('?'), queryDictionary?.CreateQueryString() }.Where(s => !string.IsNullOrEmpty(s)));
            return ConstructUri(url, path, query);
        }
        else
        {
            var url = baseAddress.AbsoluteUri;
            var path = baseAddress.AbsolutePath;
            var query = queryDictionary?.CreateQueryString() ?? string.Empty;
            return ConstructUri(url, path, query);
        }


    }

    public static Uri CreateUri(this Uri baseAddress, [StringSyntax("Uri")] string relativeUri, IDictionary<string, object?> queryDictionary)
    {
        ArgumentNullException.ThrowIfNull(baseAddress);

        var relativeUriSegment = new Uri(relativeUri, UriKind.Relative);
        return baseAddress.CreateUri(relativeUriSegment, queryDictionary);
    }

    public static Uri CreateUri([StringSyntax("Uri")] string baseAddress, IDictionary<string, object?>? queryDictionary)
    {
        var baseUri = new Uri(baseAddress);
        return baseUri.CreateUri(queryDictionary);
    }




    public static Uri CreateUri([StringSyntax("Uri")] string baseAddress, [StringSyntax("Uri")] string relativeUri, IDictionary<string, object?>? queryDictionary)
    {
        var baseUri = new Uri(baseAddress);
        var relativeUriSegment = new Uri(relativeUri, UriKind.Relative);
        return baseUri.CreateUri(relativeUriSegment, queryDictionary);
    }

    /// <summary>
    /// Creates a relative URI with a query string parsed from the specified object.
    /// </summary>
    /// <param name="relativeUri">The relative URI.</param>
    /// <param name="queryObject">An object containing query parameters.</param>
    /// <returns>A relative URI with the query string appended.</returns>
    public static Uri CreateRelativeUri([StringSyntax(StringSyntaxAttribute.Uri)] this string relativeUri, object? queryObject = null)
    {
        if (!Uri.TryCreate(relativeUri, UriKind.Relative, out _))
        {
            throw new FormatException(nameof(relativeUri));
        }

        var absoluteUri = CreateUri("http://localhost", relativeUri, queryObject, true);
        return new Uri(absoluteUri.AbsolutePath + absoluteUri.Query + absoluteUri.Fragment, UriKind.Relative);
    }

    /// <summary>
    /// Creates a relative URI with a query string built from the specified dictionary.
    /// </summary>
    /// <param name="relativeUri">The relative URI.</param>
    /// <param name="queryDictionary">A dictionary containing query parameters.</param>
    /// <returns>A relative URI with the query string appended.</returns>
    public static Uri CreateRelativeUri([StringSyntax(StringSyntaxAttribute.Uri)] this string relativeUri, IDictionary<string, object?>? queryDictionary)
    {
        if (!Uri.TryCreate(relativeUri, UriKind.Relative, out _))
        {
            throw new FormatException(nameof(relativeUri));
        }

        var absoluteUri = CreateUri("http://localhost", relativeUri, queryDictionary);
        return new Uri(absoluteUri.AbsolutePath + absoluteUri.Query + absoluteUri.Fragment, UriKind.Relative);
    }

    /// <summary>
    /// Gets the path and query of an absolute URI, or the original string of a relative URI.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <returns>The path part of the URI.</returns>
    public static string GetUriPath(this Uri uri)
    {
        ArgumentNullException.ThrowIfNull(uri);

        // For a relative URI, Uri exposes no PathAndQuery, so the original text is returned as
        // written.
        return uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString;
    }

    public static string GetQueryString([StringSyntax(StringSyntaxAttribute.Uri)] this string uriString)
    {
        var uri = new Uri(uriString);
        return uri.Query;
    }


    public static string JoinRelativeUri(this Uri relativeUri, params string[] relativeUris)
    {
        ArgumentNullException.ThrowIfNull(relativeUri);

        if (relativeUri.IsAbsoluteUri)
        {
            throw new ArgumentException("relativeUri must be relative URI.", nameof(relativeUri));
        }

        // Null segments are skipped. Each join trims a slash on both sides, so "a/" plus "/b"
        // gives "a/b". An empty segment leaves a trailing "/".
        return relativeUris.Where(e => e is not null).Aggregate(relativeUri.ToString(), (current, segment) => $"{current.TrimEnd('/')}/{segment.TrimStart('/')}");
    }

    public static string JoinRelativeUri(this Uri relativeUri, params Uri[] relativeUris)
    {
        ArgumentNullException.ThrowIfNull(relativeUri);

        if (relativeUri.IsAbsoluteUri)
        {
            throw new ArgumentException("relativeUri must be relative URI.", nameof(relativeUri));
        }

        return relativeUris.Where(e => e is not null).Aggregate(relativeUri.ToString(), (current, segment) => $"{current.TrimEnd('/')}/{segment.ToString().TrimStart('/')}");
    }

    [return: NotNull]
    public static string JoinRelativeUri([StringSyntax(StringSyntaxAttribute.Uri)] this string relativeUri, params string[] relativeUris)
    {
        // A blank start yields an empty string even when segments are given, so the segments are
        // dropped.
        if (string.IsNullOrWhiteSpace(relativeUri))
        {
            return string.Empty;
        }

        if (relativeUris is null || relativeUris.Length == 0)
        {
            return relativeUri;
        }

        return relativeUris.Where(e => e is not null).Aggregate(relativeUri, (current, segment) => $"{current.TrimEnd('/')}/{segment.TrimStart('/')}");
    }

    [return: NotNull]
    public static string JoinRelativeUri([StringSyntax(StringSyntaxAttribute.Uri)] this string relativeUri, params Uri[] relativeUris)
    {
        if (string.IsNullOrWhiteSpace(relativeUri))
        {
            return string.Empty;
        }

        if (relativeUris is null || relativeUris.Length == 0)
        {
            return relativeUri;
        }

        return relativeUris.Where(e => e is not null).Aggregate(relativeUri, (current, segment) => $"{current.TrimEnd('/')}/{segment.ToString().TrimStart('/')}");
    }



    public static Uri AppendQuery(this Uri uri, object queryObject)
    {
        ArgumentNullException.ThrowIfNull(uri);

        var appendQueryString = queryObject.ToQueryString();
        if (string.IsNullOrEmpty(appendQueryString))
        {
            return uri;
        }

        // 相対URIの場合の処理
        if (!uri.IsAbsoluteUri)
        {
            var originalString = uri.OriginalString;
            // Any "?" in the original text is taken as the start of an existing query, so the new
            // pairs are joined with "&" rather than a second "?".
            var questionMarkIndex = originalString.IndexOf('?', StringComparison.OrdinalIgnoreCase);

            // クエリ文字列が存在しない場合
            if (questionMarkIndex < 0)
            {
                return new Uri(originalString + "?" + appendQueryString, UriKind.Relative);
            }

            // クエリ文字列が存在する場合、"&"を追加して結合
            return new Uri(originalString + "&" + appendQueryString, UriKind.Relative);
        }

        // 絶対URIの場合の処理
        UriBuilder builder = new(uri);

        if (string.IsNullOrEmpty(builder.Query))
        {
            builder.Query = appendQueryString;
        }
        else
        {
            // UriBuilder.Query includes the leading "?", which is trimmed so that the setter does
            // not produce "??".
            builder.Query = $"{builder.Query.TrimStart('?')}&{appendQueryString}";
        }

        return builder.Uri;
    }
    public static Uri AppendQuery(this Uri uri, IDictionary<string, object?> queryParams)
    {
        ArgumentNullException.ThrowIfNull(uri);

        ArgumentNullException.ThrowIfNull(queryParams);

        var appendQueryString = queryParams.CreateQueryString();
        if (string.IsNullOrEmpty(appendQueryString))
        {
            return uri;
        }

        // 絶対URIの場合の処理
        if (uri.IsAbsoluteUri)
        {
            UriBuilder builder = new(uri);

            if (string.IsNullOrEmpty(builder.Query))
            {
                builder.Query = appendQueryString;
            }
            else
            {
                // The added query may start with "&"; trimming it avoids an empty pair between the
                // old query and the new one.
                appendQueryString = appendQueryString.TrimStart('&');
                builder.Query = $"{builder.Query.TrimStart('?')}&{appendQueryString}";
            }

            return builder.Uri;
        }

        // 相対URIの場合の処理
        var originalString = uri.ToString();
        var separator = originalString.Contains('?', StringComparison.OrdinalIgnoreCase) ? "&" : "?";

        return new Uri(originalString + separator + appendQueryString, UriKind.Relative);
    }
    public static Uri AppendQuery(this Uri uri, string appendQueryString)
    {
        ArgumentNullException.ThrowIfNull(uri);

        if (string.IsNullOrWhiteSpace(appendQueryString))
        {
            return uri;
        }

        // Leading separators are removed so the text joins cleanly. Any "?" left afterwards is
        // rejected.
        appendQueryString = appendQueryString.TrimStart('&').TrimStart('?');
        if (appendQueryString.Contains('?', StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException($"appendQueryString cannot contains path.", nameof(appendQueryString));
        }

        var appendUrl = uri.OriginalString;
        if (!appendUrl.Contains('?', StringComparison.OrdinalIgnoreCase))
        {
            appendUrl += "?";
        }
        else
        {
            // A URI that already ends in "?" needs no separator, e.g. "/a?" plus "x=1" gives
            // "/a?x=1".
            if (!appendUrl.EndsWith('?'))
            {
                appendUrl += "&";
            }
        }

        appendUrl += appendQueryString;

        // Collapses the doubled separator made when the existing query already ended with "&" and
        // the appended text had one too.
        appendUrl = appendUrl.Replace("&&", "&", StringComparison.OrdinalIgnoreCase);

        return new Uri(appendUrl, UriKind.RelativeOrAbsolute);
    }





    /// <summary>
    /// Replaces all occurrences of a specified string with another specified string in the given URI path.
    /// </summary>
    /// <param name="uri">The input URI.</param>
    /// <param name="oldValue">The string to be replaced.</param>
    /// <param name="newValue">The string to replace the old value with.</param>
    /// <param name="comparisonType">One of the enumeration values that specifies the culture, case, and sort rules used in this search. The default value is StringComparison.InvariantCulture.</param>
    /// <returns>A new URI object that has all occurrences of the specified string replaced with another specified string.</returns>
    public static Uri Replace(this Uri uri, string oldValue, string newValue, StringComparison comparisonType = StringComparison.InvariantCulture)
    {
        ArgumentNullException.ThrowIfNull(uri);

        ArgumentException.ThrowIfNullOrEmpty(oldValue);

        ArgumentNullException.ThrowIfNull(newValue);

        // The replacement runs over the whole URI text, including scheme and host, not just the
        // path.
        var newUriString = uri.ToString().Replace(oldValue, newValue, comparisonType);
        return new Uri(newUriString, UriKind.RelativeOrAbsolute);
    }



    /// <summary>
    /// Replaces the base address of the given URI with a new base address.
    /// </summary>
    /// <param name="originalUri">The original URI to modify.</param>
    /// <param name="newBaseAddress">The new base address to use.</param>
    /// <returns>A new URI with the specified base address and the original URI's path and query parameters appended to it.</returns>
    /// <exception cref="ArgumentNullException">Thrown when newBaseAddress is null or whitespace.</exception>
    public static Uri ReplaceBaseAddress(this Uri originalUri, string newBaseAddress)
    {
        // originalUri itself is not null-checked; a null throws at the IsAbsoluteUri call below.
        ArgumentException.ThrowIfNullOrWhiteSpace(newBaseAddress);

        if (!originalUri.IsAbsoluteUri)
        {
            return originalUri;
        }

        var newUri = new Uri(newBaseAddress);
        if (!newUri.AbsoluteUri.EndsWith('/'))
        {
            newUri = new Uri($"{newUri.AbsoluteUri}/");
        }

        // The leading "/" is trimmed so the path resolves below the new base path instead of at
        // its root. The fragment of the original URI is not carried over.
        var appendUri = originalUri.PathAndQuery.TrimStart('/');
        var replacedUri = new Uri(newUri, appendUri);
        return replacedUri;
    }


    /// <summary>
    /// Replaces all occurrences of a specified string with another string in the path portion of <paramref name="uri"/>.
    /// </summary>
    /// <param name="uri">The input URI.</param>
    /// <param name="oldValue">The string to find and replace.</param>
    /// <param name="newValue">The replacement string.</param>
    /// <param name="comparisonType">
    /// One of the <see cref="StringComparison"/> values that specifies the culture, case, and sort rules used in this method.
    /// The default value is <see cref="StringComparison.InvariantCulture"/>.
    /// </param>
    /// <returns>A new URI that has replaced all occurrences of <paramref name="oldValue"/> with <paramref name="newValue"/> in the path portion of <paramref name="uri"/>.</returns>
    public static Uri ReplacePath(this Uri uri, string oldValue, string newValue, StringComparison comparisonType = StringComparison.InvariantCulture)
    {
        ArgumentNullException.ThrowIfNull(uri);

        ArgumentException.ThrowIfNullOrEmpty(oldValue);

        ArgumentNullException.ThrowIfNull(newValue);

        if (uri.IsAbsoluteUri)
        {
            var scheme = uri.Scheme;
            var host = uri.Host;
            var port = uri.Port;
            var path = uri.AbsolutePath;
            var query = uri.Query;
            var newPath = path.Replace(oldValue, newValue, comparisonType);
            // Only scheme, host, port, path and query are copied into the new URI, so user info
            // and fragment are lost.
            UriBuilder builder = new(scheme, host, port)
            {
                Path = newPath,
                Query = query.TrimStart('?')
            };

            return builder.Uri;
        }

        var originalString = uri.OriginalString;
        var questionMarkIndex = originalString.IndexOf('?', StringComparison.OrdinalIgnoreCase);

        string pathString;
        string queryString;

        // The text before the first "?" is the path and the rest, including "?", is the query.
        // Only the path part is rewritten.
        if (questionMarkIndex >= 0)
        {
            pathString = originalString[..questionMarkIndex];
            queryString = originalString[questionMarkIndex..];
        }
        else
        {
            pathString = originalString;
            queryString = string.Empty;
        }

        var newPathString = pathString.Replace(oldValue, newValue, comparisonType);

        var newUriString = newPathString + queryString;

        var newUri = new Uri(newUriString, UriKind.Relative);

        return newUri;
    }



    /// <summary>
    /// 現在のURIにあるクエリをoldValueからnewValueに書き換えます
    /// </summary>
    /// <param name="uri">書き換え対象となるURIのクエリ</param>
    /// <param name="oldValue">書き換え前の文字列</param>
    /// <param name="newValue">書き換え後の文字列</param>
    /// <param name="comparisonType">比較方法の選択</param>
    public static Uri ReplaceQuery(this Uri uri, string oldValue, string newValue, StringComparison comparisonType = StringComparison.InvariantCulture)
    {
        ArgumentNullException.ThrowIfNull(uri);

        ArgumentException.ThrowIfNullOrEmpty(oldValue);

        ArgumentNullException.ThrowIfNull(newValue);

        if (uri.IsAbsoluteUri)
        {
            var scheme = uri.Scheme;
            var host = uri.Host;
            var port = uri.Port;
            var path = uri.AbsolutePath;
            var query = uri.Query;
            // The replacement runs on Query with its leading "?", so an oldValue containing "?"
            // can match that "?" too.
            var newQuery = query.Replace(oldValue, newValue, comparisonType);
            UriBuilder builder = new(scheme, host, port)
            {
                Path = path,
                Query = newQuery.TrimStart('?')
            };

            return builder.Uri;
        }

        var originalString = uri.OriginalString;
        var questionMarkIndex = originalString.IndexOf('?', StringComparison.OrdinalIgnoreCase);
        string pathString;
        string queryString;

        if (questionMarkIndex >= 0)
        {
            pathString = originalString[..questionMarkIndex];
            queryString = originalString[questionMarkIndex..];
        }
        else
        {
            pathString = originalString;
            queryString = string.Empty;
        }

        var newQueryString = queryString.Replace(oldValue, newValue, comparisonType);
        var newUriString = pathString + newQueryString;

        var newUri = new Uri(newUriString, UriKind.Relative);
        return newUri;
    }

    public static Uri ReplacePathAndQuery(this Uri uri, string oldValue, string newValue, StringComparison comparisonType = StringComparison.InvariantCulture)
    {
        ArgumentNullException.ThrowIfNull(uri);

        ArgumentException.ThrowIfNullOrEmpty(oldValue);

        ArgumentNullException.ThrowIfNull(newValue);

        if (uri.IsAbsoluteUri)
        {
            var scheme = uri.Scheme;
            var host = uri.Host;
            var port = uri.Port;
            var path = uri.AbsolutePath;
            var query = uri.Query;
            var newPath = path.Replace(oldValue, newValue, comparisonType);
            var newQuery = query.Replace(oldValue, newValue, comparisonType);
            UriBuilder builder = new(scheme, host, port)
            {
                Path = newPath,
                Query = newQuery.TrimStart('?')
            };

            return builder.Uri;
        }

        var originalString = uri.OriginalString;
        var questionMarkIndex = originalString.IndexOf('?', StringComparison.OrdinalIgnoreCase);
        string pathString;
        string queryString;

        if (questionMarkIndex >= 0)
        {
            pathString = originalString[..questionMarkIndex];
            queryString = originalString[questionMarkIndex..];
        }
        else
        {
            pathString = originalString;
            queryString = string.Empty;
        }

        var newPathString = pathString.Replace(oldValue, newValue, comparisonType);
        var newQueryString = queryString.Replace(oldValue, newValue, comparisonType);
        var newUriString = newPathString + newQueryString;

        var newUri = new Uri(newUriString, UriKind.Relative);
        return newUri;
    }

    public static string EscapeUriDataString(this string stringToEscape)
    {
        return Uri.EscapeDataString(stringToEscape);
    }

    public static Uri ConstructUri([StringSyntax(StringSyntaxAttribute.Uri)] string baseUri, [StringSyntax(StringSyntaxAttribute.Uri)] string relativeUri, string queryString)
    {
        // The Path and Query set here replace whatever the base URI had. An empty query string
        // leaves the result without "?".
        var uri = new UriBuilder(baseUri)
        {
            Path = relativeUri,
            Query = queryString
        };

        return uri.Uri;
    }

    public static string CreateQueryString(this IDictionary<string, object?>? properties)
    {
        if (properties is null)
        {
            return string.Empty;
        }

        // Keys are written as given and only values are escaped with Uri.EscapeDataString. Entries
        // with a blank key, or a value whose ToString() is null or whitespace, are dropped, so a
        // value of false or 0 is kept but "" is not. A collection gives one pair per item, e.g.
        // "Tags=a&Tags=b", by the same rule.
        return string.Join("&", properties.Where(kvp => !string.IsNullOrWhiteSpace(kvp.Key) && !string.IsNullOrWhiteSpace(properties[kvp.Key]?.ToString())).SelectMany(kvp => (properties[kvp.Key] is IEnumerable values and not string ? values.Cast<object?>() : [properties[kvp.Key]]).Where(value => !string.IsNullOrWhiteSpace(value?.ToString())).Select(value => kvp.Key + "=" + Uri.EscapeDataString(value?.ToString() ?? string.Empty))));
    }



    public static string ToQueryString<T>(this T? obj, bool flattening = true) where T : class
    {
        // The nested-object check runs before any property is read, so a class-typed property
        // makes the call throw when flattening is off even if that property is null.
        if (HasNestedObjects(obj) && !flattening)
        {
            throw new ArgumentException("Nested objects are not supported in queryObject without flattening", nameof(obj));
        }

        // Only readable properties with a non-null value become parameters, so a null property is
        // left out of the query instead of appearing as an empty key.
        var propertyInfoArray = obj?.GetType().GetProperties().Where(x => x.CanRead && x.GetValue(obj, null) != null);
        var dictionary = new Dictionary<string, object?>(StringComparer.Ordinal);
        foreach (var pr in propertyInfoArray ?? [])
        {
            // The JsonPropertyName attribute renames only the top-level key; nested keys produced
            // by ToDictionary use the plain property names.
            var attribute = pr.GetCustomAttributes(typeof(JsonPropertyNameAttribute), true).FirstOrDefault() as JsonPropertyNameAttribute;
            var jsonName = attribute?.Name ?? pr.Name;
            // With flattening, every class-typed property other than a string or a collection is
            // walked recursively and its leaves are keyed as "parent.child", e.g. Paging.Size=20
            // gives "Paging.Size=20". Otherwise the value is used as is.
            if (flattening && pr.PropertyType.IsClass && pr.PropertyType != typeof(string) && pr.GetValue(obj, null) is not IEnumerable)
            {
                var nestedObj = pr.GetValue(obj, null);
                var nestedDict = nestedObj?.ToDictionary(flattening);
                foreach (var item in nestedDict ?? [])
                {
                    dictionary[jsonName + "." + item.Key] = item.Value;
                }
            }
            else
            {
                dictionary[jsonName] = pr.GetValue(obj, null);
            }

        }
        
        // An object with no usable properties yields an empty string, which callers treat as "no
        // query".
        return dictionary.Count < 1 ? string.Empty : dictionary.CreateQueryString();
    }

    /// <summary>
    /// 引数のオブジェクトにネストされたオブジェクトが含まれているかを判定します。string型以外のクラスのプロパティを検出します。
    /// </summary>
    private static bool HasNestedObjects<T>(T obj)
    {
        if (obj is null)
        {
            return false;
        }

        // オブジェクトのプロパティを取得
        var properties = obj.GetType().GetProperties();

        return properties.Any(property =>
            // プロパティの型がclassであるかを確認
            property.PropertyType.IsClass &&
            // プロパティの型がstringでないかを確認
            property.PropertyType != typeof(string) &&
            // プロパティの型がNullableでないかを確認
            Nullable.GetUnderlyingType(property.PropertyType) is null);
    }

    /// <summary>
    /// Recursive helper for flattening. Each level prefixes its keys with the property name, so
    /// a.b.c style keys build up one dot per nesting level.
    /// </summary>
    private static Dictionary<string, object?> ToDictionary<T>(this T obj, bool flattening)
    {
        var dictionary = new Dictionary<string, object?>(StringComparer.Ordinal);
        var propertyInfoArray = obj?.GetType().GetProperties().Where(x => x.CanRead && x.GetValue(obj, null) != null);
        foreach (var prop in propertyInfoArray ?? [])
        {
            if (flattening && prop.PropertyType.IsClass && prop.PropertyType != typeof(string) && prop.GetValue(obj, null) is not IEnumerable)
            {
                object? nestedObj = prop.GetValue(obj, null);
                var nestedDict = nestedObj?.ToDictionary(flattening);
                // Only properties with a non-null value reach this point, so the nested dictionary
                // is expected to be non-null here.
                foreach (var item in nestedDict!)
                {
                    dictionary[prop.Name + "." + item.Key] = item.Value;
                }
            }
            else
            {
                dictionary[prop.Name] = prop.GetValue(obj, null);
            }
        }
        return dictionary;
    }
}





namespace Utilities.WebUtilities
{
    /// <summary>
    /// 識別子の命名規則を提供します。
    /// </summary>
    internal class NamingConventionUtils
    {

        /// <summary>
        /// Members start at 1, so a default 0 value matches no named style.
        /// </summary>
        public enum VariableNamingPolicy
        {
            PascalCase = 1,
            CamelCase = 2,
            KebabCaseLower = 3,
            KebabCaseUpper = 4,
            SnakeCaseLower = 5,
            SnakeCaseUpper = 6,
        }
    }
}
