/*
 * Runs a Turna flight search by posting to "/flight/booking/search" with a caller-chosen timeout
 * and no extra headers. Unlike the booking clients, it logs only through an error callback handed
 * to Send. It only ever sets IsSuccess to true.
 */
using System.Net;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Turna.FlightSearch;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;

namespace Infrastructure.WebServices.Api.FlightServices.Turna;

public class TurnaSearchRestClient : ITurnaSearchRestClient , IScoped
{
    private readonly IHttpRestClient _httpRestClient;
    private readonly IProviderSearchErrorLogger _flightErrorLog;

    public TurnaSearchRestClient(IHttpRestClient httpRestClient, IProviderSearchErrorLogger flightErrorLog)
    {
        _httpRestClient = httpRestClient;
        _flightErrorLog = flightErrorLog;
    }

    /// <summary>
    /// timeOut goes straight into the request, so its unit is whatever Send expects for Timeout.
    /// The booking clients use 0 and the other two clients use 30000.
    /// </summary>
    public async Task<ApiResponse<TurnaFlightSearchResponseDTOModel>> SendRequest(ClientProvidersDTOModel              clientProvider,
                                                                                          TurnaFlightSearchRequestDTOModel request, double timeOut)
    {
        var apiRequest = new ApiRequest
        {
            ApiType             = ApiType.Post,
            Data                = request,
            Url                 = clientProvider.Provider.URL + "/flight/booking/search",
            HttpRequestDataType = HttpRequestDataType.Raw,
            Timeout             = timeOut
        };
        

        // Send decides when to invoke this lambda. The lambda forwards the error response, the
        // request and clientProvider to the search error logger, and nothing else in this method
        // writes a log.
        var response = await _httpRestClient.Send<TurnaFlightSearchResponseDTOModel>(apiRequest,
                                                                                     errorResponse =>
                                                                                     {
                                                                                         _flightErrorLog.Write(apiRequest,errorResponse, clientProvider);
                                                                                     });
      
        // When this check fails, IsSuccess is left as Send set it, so a non-200 status or an empty
        // body keeps Send's own verdict.
        if (response.StatusCode == HttpStatusCode.OK && response.Response is not null)
        {
            response.IsSuccess = true;
        }

        return response;
    }
}
