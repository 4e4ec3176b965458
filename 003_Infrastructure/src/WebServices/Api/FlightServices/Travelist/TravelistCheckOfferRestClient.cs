/*
 * Checks a Travelist offer before reserving it with a GET to "/flight/check", authorised by the
 * provider's API key and logged as a reserve action. Success is decided from the returned message
 * and reservation id, not from the status code alone.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Travelist.Reserve.CheckOffer;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;


namespace Infrastructure.WebServices.Api.FlightServices.Travelist;

public class TravelistCheckOfferRestClient : ITravelistCheckOfferRestClient, IScoped
{
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderRequestLogger _flightRequestLog;

    public TravelistCheckOfferRestClient(
        IHttpRestClient httpRestClient, IProviderRequestLogger flightRequestLog)
    {
        _httpRestClient = httpRestClient;
        _flightRequestLog = flightRequestLog;
    }

	/// <summary>
	/// buy_id is concatenated into the query string without URL encoding, so a buy_id of 42 gives
	/// "…/flight/check?buy_id=42". Data is still set while the data type is None, leaving Send to
	/// decide what goes in the body. reservationID only labels the log entry.
	/// </summary>
	public async Task<ApiResponse<TravelistCheckOfferResponseDTOModel>> SendRequest(string reservationID,ClientProvidersDTOModel clientProvider, TravelistCheckOfferRequestDTOModel request)
	{
		//Headers
		List<KeyValuePair<string, string>> requestHeaders = new()
		{
			new KeyValuePair<string, string>("Accept-Language","en"),
			new KeyValuePair<string, string>("Authorization" ,"Bearer " + clientProvider.Provider.APIKey),
		};

		//Request
		var apiRequest = new ApiRequest()
		{
			ApiType = ApiType.Get,
			Url = clientProvider.Provider.URL + "/flight/check?buy_id=" + request.buy_id,
			Data = request,
			HttpRequestDataType = HttpRequestDataType.None,
			Timeout = 0,
			Headers = requestHeaders,
		};

		var response = await _httpRestClient.Send<TravelistCheckOfferResponseDTOModel>(apiRequest);

        _flightRequestLog.Write(apiRequest, response, LogActionType.reserve, reservationID, clientProvider.ClientId,
                                clientProvider.ProviderId);

        // The data null check comes before reservation_id is read, so a 200 with no data is a
        // failure rather than an exception. The message must equal "ok" ignoring case, and a
        // missing message or blank reservation_id fails.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK
            && response.Response is not null
            && response.Response.data is not null
            && response.Response.message?.ToLower() == "ok" 
            && !string.IsNullOrWhiteSpace(response.Response.data.reservation_id);
        
        return response;
	}
}
