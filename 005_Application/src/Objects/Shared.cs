/*
 * Shared carriers: configuration values for tokens, the web service and mail; log payloads, where
 * the exception variant adds the inner message, type and stack trace; an email to send; and an
 * outgoing API call with its typed reply.
 */
using System.Net;
using Domain.Enums;

namespace Application.Objects.Shared;

/// <summary>
/// The settings bound from appsettings.json's AppConfig section.
/// </summary>
public class AppConfig
{
    public string jwtTokenKey { get; set; }
    public string webServiceUrl { get; set; }
    public string emailAddress { get; set; }
    public string emailHost { get; set; }
    public int emailPort { get; set; }
    public string emailUsername { get; set; }
    public string emailPassword { get; set; }
}

public class LogMessageTextObject
{
    public string text { get; set; }
}

public class LogExceptionMessageObject : LogMessageTextObject
{
    public string innerExceptionMessage { get; set; }
    public string exceptionType { get; set; }
    public string stackTrace { get; set; }
}

public class EmailSettingObject
{
    public string Receiver { get; set; }
    public string Subject { get; set; }
    public string Message { get; set; }
    public bool IsBodyHtml { get; set; }
}

public class ApiRequest
{
    public ApiType ApiType { get; set; }
    public string Url { get; set; }
    public object Data { get; set; }
    public HttpRequestDataType HttpRequestDataType { get; set; }
    /// <summary>
    /// Milliseconds; 0 keeps the client's default.
    /// </summary>
    public double Timeout { get; set; }
    /// <summary>
    /// Headers is a list of pairs, so the same header name may appear more than once.
    /// </summary>
    public List<KeyValuePair<string, string>> Headers { get; set; }
}

public class ApiResponse<T>
{
    public HttpStatusCode StatusCode { get; set; }
    public T Response { get; set; }
    /// <summary>
    /// IsSuccess is kept apart from StatusCode; the flight services branch on it and treat Response
    /// as possibly null.
    /// </summary>
    public bool IsSuccess { get; set; }
}
