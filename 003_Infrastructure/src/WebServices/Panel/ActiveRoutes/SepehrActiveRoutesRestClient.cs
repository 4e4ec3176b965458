/*
 * Asks a Sepehr provider for its active routes by posting the request to the partner availability
 * GetActiveRoutes path under a caller-supplied base URL. It writes no log and treats any 200 with
 * a body as success.
 */
using System.Net;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Panel.ActiveRoutes;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Request;
using Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Response;
using Application.Objects.Shared;
using Domain.Enums;

namespace Infrastructure.WebServices.Panel.ActiveRoutes;

public class SepehrActiveRoutesRestClient : ISepehrActiveRoutesRestClient , IScoped
{
    #region Dependency Injection

    private readonly IHttpRestClient _httpRestClient;

    public SepehrActiveRoutesRestClient(IHttpRestClient httpRestClient)
    {
        _httpRestClient = httpRestClient;
    }

    #endregion

    /// <summary>
    /// providerBaseUrl is joined by concatenation, so it should carry no trailing slash. This
    /// client needs no provider record and sends no credentials header.
    /// </summary>
    public async Task<ApiResponse<SepehrActiveRouteResponseDTOModel>> SendRequest(string providerBaseUrl,SepehrActiveRouteRequestDTOModel request)
    {
        var apiRequest = new ApiRequest
        {
            ApiType           = ApiType.Post,
            Data              = request,
            Url               = providerBaseUrl + "/api/Partners/Flight/Availability/V17/GetActiveRoutes",
            HttpRequestDataType =HttpRequestDataType.Raw,
            Timeout          = 30000,
        };

        var response = await _httpRestClient.Send<SepehrActiveRouteResponseDTOModel>(apiRequest);
        
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK && response.Response is not null;
        
        return response;
    }
}
