/*
 * ApiRequest supplies the method, URL, timeout, body and headers; ApiResponse receives the status
 * code and the body deserialized as T.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Shared;
using Application.Objects.Shared;
using Domain.Enums;

namespace Infrastructure.HttpRestClients;

/// <summary>
/// Sends a GET, or a POST with the data as a JSON body, through the "withDecompression" client; a failed or
/// unreadable reply is returned with its status and handed to the error callback, never thrown.
/// </summary>
public class HttpRestClient : IHttpRestClient, IScoped
{
    /// <summary>
    /// Shared by all calls; case-insensitive matching lets camelCase reply fields fill PascalCase
    /// properties.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonOptions = new() { PropertyNameCaseInsensitive = true };
    private readonly IHttpClientFactory _httpClientFactory;

    public HttpRestClient(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    public async Task<ApiResponse<T>> Send<T>(ApiRequest request, Action<string> onError = null)
    {
        var result = new ApiResponse<T>();
        var content = string.Empty;
        try
        {
            using var client = _httpClientFactory.CreateClient("withDecompression");
            // A Timeout of zero or less keeps the named client's configured timeout.
            if (request.Timeout > 0)
            {
                client.Timeout = TimeSpan.FromMilliseconds(request.Timeout);
            }

            // Any ApiType other than Get, Rest included, is sent as POST.
            using var message = new HttpRequestMessage(request.ApiType == ApiType.Get ? HttpMethod.Get : HttpMethod.Post, request.Url);
            if (request.ApiType != ApiType.Get && request.HttpRequestDataType != HttpRequestDataType.None)
            {
                // Json and Raw both produce a JSON body. The runtime type of Data is used so that
                // properties of a derived type are written too.
                message.Content = JsonContent.Create(request.Data, request.Data?.GetType() ?? typeof(object));
            }

            foreach (var header in request.Headers ?? new())
            {
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            using var response = await client.SendAsync(message);
            result.StatusCode = response.StatusCode;
            content = await response.Content.ReadAsStringAsync();
            // Deserialization runs before the status check, so an error reply with a JSON body
            // still fills Response.
            result.Response = JsonSerializer.Deserialize<T>(content, _jsonOptions);
            if (response.IsSuccessStatusCode)
            {
                return result;
            }
        }
        catch (Exception ex)
        {
            // A body that is not JSON, including an empty one, lands here with the status already
            // set. A 500 answered with plain text passes that text to onError, while a network
            // failure or an empty 200 passes the exception message instead.
            content = string.IsNullOrEmpty(content) ? ex.Message : content;
        }

        onError?.Invoke(content);
        return result;
    }
}
