/*
 * Reserves a Turna basket through "/flight/booking/reserve" and logs it as a reserve action. The
 * result is accepted only when the basket exists and the provider reports neither a cancellation
 * nor a price change. These extra flags make it the strictest success check among the Turna
 * clients.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Turna.Reserve.Reserve;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;
using Infrastructure.Extentions;

namespace Infrastructure.WebServices.Api.FlightServices.Turna;

public class TurnaReserveRestClient : ITurnaReserveRestClient, IScoped
{
    #region Dependency Injection
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderRequestLogger _flightRequestLog;

    public TurnaReserveRestClient(
        IHttpRestClient httpRestClient, IProviderRequestLogger flightRequestLog)
    {
        _httpRestClient = httpRestClient;
        _flightRequestLog = flightRequestLog;
    }
	#endregion

    public async Task<ApiResponse<TurnaReserveResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx,TurnaReserveRequestDTOModel request,
                                                                              ClientProvidersDTOModel clientProvider)
    {
        // As in the other Turna booking calls, the proposal reference alone produces the headers,
        // and clientProvider supplies only the base URL and the log ids.
        var requestHeaders = flightProposalReferenceEx.ToTurnaRequestHeaders();

        var apiRequest = new ApiRequest
        {
            ApiType             = ApiType.Post,
            Data                = request,
            Url                 = clientProvider.Provider.URL + "/flight/booking/reserve",
            HttpRequestDataType = HttpRequestDataType.Raw,
            Timeout             = 0,
            Headers             = requestHeaders,
        };

        var response = await _httpRestClient.Send<TurnaReserveResponseDTOModel>(apiRequest);

        _flightRequestLog.Write(apiRequest, response, LogActionType.reserve, reservationID, clientProvider.ClientId,
                                clientProvider.ProviderId);

        // Both flags are compared with false, so only an explicit false passes. For example, a 200
        // with BasketId 9 but IsPriceChanged true is a failure, so callers must read the body to
        // tell a price change from an error.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK && response.Response is not null 
            && response.Response.BasketId > 0
            && response.Response.IsReservationCanceled == false
            && response.Response.IsPriceChanged == false;
        
        return response;
    }
}
