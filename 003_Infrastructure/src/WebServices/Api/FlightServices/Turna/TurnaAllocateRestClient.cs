/*
 * Allocates a Turna booking by posting the allocate DTO to "/flight/booking/allocate" and logs it
 * as a reserve action. The headers are built from the flight proposal reference. Like the other
 * Turna booking clients, it judges success by the basket id it gets back.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Turna.Reserve.Allocate;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;
using Infrastructure.Extentions;

namespace Infrastructure.WebServices.Api.FlightServices.Turna;

public class TurnaAllocateRestClient : ITurnaAllocateRestClient, IScoped
{
    #region Dependency Injection
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderRequestLogger _flightRequestLog;

    public TurnaAllocateRestClient(
        IHttpRestClient httpRestClient, IProviderRequestLogger flightRequestLog)
    {
        _httpRestClient = httpRestClient;
        _flightRequestLog = flightRequestLog;
    }
	#endregion

    public async Task<ApiResponse<TurnaAllocateResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx,TurnaAllocateRequestDTOModel request,
                                                                               ClientProvidersDTOModel clientProvider)
    {
        // The proposal reference is the only input to the headers. Unlike the Travelist clients,
        // no API key from clientProvider is added here.
        var requestHeaders = flightProposalReferenceEx.ToTurnaRequestHeaders();

        var apiRequest = new ApiRequest
        {
            ApiType             = ApiType.Post,
            Data                = request,
            Url                 = clientProvider.Provider.URL + "/flight/booking/allocate",
            HttpRequestDataType = HttpRequestDataType.Raw,
            Timeout             = 0,
            Headers             = requestHeaders,
        };
        var response = await _httpRestClient.Send<TurnaAllocateResponseDTOModel>(apiRequest);

        _flightRequestLog.Write(apiRequest, response, LogActionType.reserve, reservationID, clientProvider.ClientId,
                                clientProvider.ProviderId);

        // Only a positive BasketId counts, so a 200 with BasketId 0 or below is a failure. A null
        // body fails before BasketId is read.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK && response.Response is not null && response.Response.BasketId > 0;

        return response;
    }
}
