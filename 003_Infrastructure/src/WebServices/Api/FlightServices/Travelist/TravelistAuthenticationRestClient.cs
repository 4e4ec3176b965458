/*
 * Logs in to a Travelist provider by posting the login DTO to the provider's "/user/login" path.
 * It records the exchange through the authentication logger, then decides success from the
 * returned token. The class keeps no state besides its two injected services, so each call stands
 * alone.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Travelist.Authentication.Login;
using Application.Objects.Shared;
using Domain.Enums;
using Domain.Models.Partners;


namespace Infrastructure.WebServices.Api.FlightServices.Travelist;

public class TravelistAuthenticationRestClient : ITravelistAuthenticationRestClient, IScoped
{
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderAuthenticationLogger _flightAuthenticationLog;

    public TravelistAuthenticationRestClient(
        IHttpRestClient httpRestClient, IProviderAuthenticationLogger flightAuthenticationLog)
    {
        _httpRestClient = httpRestClient;
        _flightAuthenticationLog = flightAuthenticationLog;
    }

	/// <summary>
	/// The provider record supplies the base URL, and the path is appended by plain string
	/// concatenation, so a base of "B" yields "B/user/login".
	/// </summary>
	public async Task<ApiResponse<TravelistLoginResponseDTOModel>> SendRequest(ProvidersModel provider, TravelistLoginRequestDTOModel request)
	{
		//Headers
		List<KeyValuePair<string, string>> requestHeaders = new()
		{
			new KeyValuePair<string, string>("Accept-Language","en")
		};

		//Request
		var apiRequest = new ApiRequest()
		{
			ApiType = ApiType.Post,
			Url = provider.URL + "/user/login",
			Data = request,
			HttpRequestDataType = HttpRequestDataType.Raw,
			Headers = requestHeaders,
            Timeout= 30000
		};

		var response = await _httpRestClient.Send<TravelistLoginResponseDTOModel>(apiRequest);

		// The log is written before IsSuccess is recomputed below, so at that moment the response
		// still carries the IsSuccess value Send left on it.
		_flightAuthenticationLog.Write(apiRequest, response, provider);

		// Success needs HTTP 200 and a non-blank token inside data. A 200 whose data is missing,
		// or whose token is null, empty or whitespace, counts as a failure.
		response.IsSuccess = response.StatusCode == HttpStatusCode.OK 
                             && response.Response is not null
                             && response.Response.data is not null
                             && !string.IsNullOrWhiteSpace(response.Response.data.token);

		return response;
	}
}
