/*
 * Pays the balance on a Turna basket by posting to "/flight/booking/makebalancepayment". It logs
 * the exchange under the checkout action and judges success from the basket id in the reply.
 * Headers come from the proposal reference, as in the other Turna booking clients.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Turna.Issue.Payment;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;
using Infrastructure.Extentions;

namespace Infrastructure.WebServices.Api.FlightServices.Turna;

public class TurnaPaymentRestClient : ITurnaPaymentRestClient, IScoped
{
    #region Dependency Injection
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderRequestLogger _flightRequestLog;

    public TurnaPaymentRestClient(
         IHttpRestClient httpRestClient, IProviderRequestLogger flightRequestLog)
    {
        _httpRestClient = httpRestClient;
        _flightRequestLog = flightRequestLog;
    }
	#endregion

    public async Task<ApiResponse<TurnaPaymentResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx,TurnaPaymentRequestDTOModel request,
                                                                             ClientProvidersDTOModel clientProvider)
    {
		var requestHeaders = flightProposalReferenceEx.ToTurnaRequestHeaders();

		var apiRequest = new ApiRequest
        {
            ApiType = ApiType.Post,
            Data = request,
            Url = clientProvider.Provider.URL + "/flight/booking/makebalancepayment",
            HttpRequestDataType = HttpRequestDataType.Raw,
            Timeout = 0,
            Headers = requestHeaders,
		};

        var response = await _httpRestClient.Send<TurnaPaymentResponseDTOModel>(apiRequest);

        // Payment is logged under the same checkout action as the checkout call, so the action
        // type alone does not tell the two apart in the log.
        _flightRequestLog.Write(apiRequest, response, LogActionType.checkout, reservationID, clientProvider.ClientId,
                                clientProvider.ProviderId);

        // Only the status, the presence of a body and a positive BasketId decide success. No other
        // field of the payment reply is examined here.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK && response.Response is not null && response.Response.BasketId > 0;
        
        return response;
    }
}
