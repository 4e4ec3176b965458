/*
 * Sends a Travelist flight booking, authorised with the provider's API key as a bearer token, and
 * logs it as a checkout action tied to the reservation, client and provider. The shared
 * IHttpRestClient does the transport. This class only builds the request, logs the outcome and
 * then sets IsSuccess from the body.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Travelist.Issue.Book;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;

namespace Infrastructure.WebServices.Api.FlightServices.Travelist;

public class TravelistBookingRestClient : ITravelistBookingRestClient, IScoped
{
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderRequestLogger _flightRequestLog;

    public TravelistBookingRestClient(
        IHttpRestClient httpRestClient, IProviderRequestLogger flightRequestLog)
    {
        _httpRestClient = httpRestClient;
        _flightRequestLog = flightRequestLog;
    }

	/// <summary>
	/// clientProvider must carry a non-null Provider, since both the URL and the API key are read
	/// from it. reservationID is used only to label the log entry.
	/// </summary>
	public async Task<ApiResponse<TravelistBookingResponseDTOModel>> SendRequest(string reservationID,TravelistBookingRequestDTOModel request, ClientProvidersDTOModel clientProvider)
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
			ApiType = ApiType.Post,
			Url = clientProvider.Provider.URL + "/flight/book",
			Data = request,
			HttpRequestDataType = HttpRequestDataType.Raw,
			Timeout = 0,
			Headers = requestHeaders,
		};

		var response = await _httpRestClient.Send<TravelistBookingResponseDTOModel>(apiRequest);

        // Logging happens before IsSuccess is overwritten, so the response handed to the logger
        // still holds the flag Send produced rather than the body check below.
        _flightRequestLog.Write(apiRequest, response, LogActionType.checkout, reservationID, clientProvider.ClientId,
                                clientProvider.ProviderId);

        // Success needs the message to equal "success" ignoring case and the data to carry an id;
        // a missing message is a failure.
        response.IsSuccess = response.StatusCode == HttpStatusCode.OK 
            && response.Response is not null
            && response.Response.message?.ToLower()== "success" 
            && response.Response.data is not null
            && response.Response.data.id.HasValue;

		return response;
	}

}
