/*
 * Posts the Turna checkout DTO to "/flight/booking/checkout" and logs the exchange as a checkout
 * action. It reports success when the body returns a positive basket id. Each call builds its own
 * headers and request, so the class holds nothing besides the HTTP client and logger.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Turna.Issue.CheckOut;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;
using Infrastructure.Extentions;

namespace Infrastructure.WebServices.Api.FlightServices.Turna;

public class TurnaCheckoutRestClient : ITurnaCheckoutRestClient, IScoped
{
    #region Dependency Injection
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderRequestLogger _flightRequestLog;

    public TurnaCheckoutRestClient(
        IHttpRestClient httpRestClient, IProviderRequestLogger flightRequestLog)
    {
        _httpRestClient = httpRestClient;
        _flightRequestLog = flightRequestLog;
    }
    #endregion

    /// <summary>
    /// reservationID and the client and provider ids are used only to label the log entry. The
    /// provider's URL from clientProvider is the base for the path.
    /// </summary>
    public async Task<ApiResponse<TurnaCheckOutResponseDTOModel>> SendRequest(string reservationID,string flightProposalReferenceEx, TurnaCheckOutRequestDTOModel request,
                                                                               ClientProvidersDTOModel clientProvider)
    {
        var requestHeaders = flightProposalReferenceEx.ToTurnaRequestHeaders();

        var apiRequest = new ApiRequest
        {
            ApiType             = ApiType.Post,
            Data                = request,
            Url                 = clientProvider.Provider.URL + "/flight/booking/checkout",
            HttpRequestDataType = HttpRequestDataType.Raw,
            Timeout             = 0,
            Headers             = requestHeaders,
        };
        var response = await _httpRestClient.Send<TurnaCheckOutResponseDTOModel>(apiRequest);

        // The log entry is written before IsSuccess is reset below, so it carries the flag Send
        // returned, not this client's basket check.
        _flightRequestLog.Write(apiRequest, response, LogActionType.checkout, reservationID, clientProvider.ClientId,
                                clientProvider.ProviderId);

        // For example, a 200 with BasketId 0 yields false, and one with BasketId 17 yields true,
        // whatever else the body holds.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK && response.Response is not null && response.Response.BasketId > 0;
        
        return response;
    }
}
