/*
 * Fetches a Turna basket by posting the request DTO to "/flight/booking/getBasket" and logs the
 * exchange as a getbasket action. Unlike the other Turna clients, it takes a bare provider record
 * and a client id instead of a client-provider pair.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Turna.Retrieve;
using Application.Objects.Shared;
using Domain.Enums;
using Domain.Models.Partners;
using Infrastructure.Extentions;


namespace Infrastructure.WebServices.Api.FlightServices.Turna;

public class TurnaGetBasketRestClient : ITurnaGetBasketRestClient, IScoped
{
	private readonly IHttpRestClient _httpRestClient;
	private readonly IProviderRequestLogger _providerRequestLogger;

    public TurnaGetBasketRestClient(IHttpRestClient httpRestClient, IProviderRequestLogger providerRequestLogger)
    {
        _httpRestClient = httpRestClient;
        _providerRequestLogger = providerRequestLogger;
    }

    /// <summary>
    /// The provider's own Id is logged next to ClientId. The provider must not be null, because
    /// both its URL and its Id are read.
    /// </summary>
    public async Task<ApiResponse<TurnaGetBasketResponseDTOModel>> SendRequest(string reservationID,string flightProposalReferenceEx, TurnaGetBasketRequestDTOModel request, int ClientId, ProvidersModel provider)
    {
		var requestHeaders = flightProposalReferenceEx.ToTurnaRequestHeaders();

		var apiRequest = new ApiRequest
        {
            ApiType             = ApiType.Post,
            Data                = request,
            Url                 = provider.URL + "/flight/booking/getBasket",
            HttpRequestDataType = HttpRequestDataType.Raw,
            Timeout             = 0,
            Headers             = requestHeaders,
        };
        var response = await _httpRestClient.Send<TurnaGetBasketResponseDTOModel>(apiRequest);

        _providerRequestLogger.Write(apiRequest, response, LogActionType.getbasket, reservationID, ClientId,
                                    provider.Id);

        // A basket is accepted only when the status is 200, a body exists and its BasketId is
        // above zero. Otherwise IsSuccess is set to false.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK && response.Response is not null && response.Response.BasketId > 0;
        
        return response;

    }
}
