/*
 * Sends an Airtour flight availability search as JSON over REST to a client provider, logs failed
 * calls through the provider search error logger, and marks the result successful only when HTTP
 * status and the provider's own flag agree.
 */
using Application.DTOs.Api.Flights.Airtour.Search.Air_Available;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Airtour;
using Application.Contracts.Infrastructure.Shared;
using Domain.Enums;
using System;
using System.Threading.Tasks;

namespace Infrastructure.WebServices.Api.FlightServices.Airtour
{
    public class AirtourSearchRestClient : IAirtourSearchRestClient, IScoped
    {
        private readonly IHttpRestClient _httpRestClient;
        private readonly IProviderSearchErrorLogger _flightErrorLog;

        public AirtourSearchRestClient(IHttpRestClient httpRestClient, IProviderSearchErrorLogger flightErrorLog)
        {
            _httpRestClient = httpRestClient;
            _flightErrorLog = flightErrorLog;
        }

        /// <summary>
        /// timeOut is passed unchanged to the request, and the URL is the provider's base URL with
        /// /Air_Available appended.
        /// </summary>
        public async Task<ApiResponse<AirtourFlightSearchResponseDTOModel>> SendRequest(ClientProvidersDTOModel clientProvider, AirtourFlightSearchRequestDTOModel request, double timeOut)
        {
            var apiRequest = new ApiRequest()
            {
                ApiType = ApiType.Rest,
                Data = request,
                Url = $"{clientProvider.Provider.URL}/Air_Available",
                HttpRequestDataType = HttpRequestDataType.Json,
                Timeout = timeOut,
                Headers = null
            };

            var result = await _httpRestClient.Send<AirtourFlightSearchResponseDTOModel>(apiRequest,
                errorResponse =>
                {
                    // Send invokes this with the error response, which is logged together with the
                    // request and the provider.
                    _flightErrorLog.Write(apiRequest, errorResponse, clientProvider);
                }
                );

            // Only ever sets IsSuccess to true; otherwise it keeps the value Send returned, and
            // the result is returned either way.
            if (result.StatusCode == System.Net.HttpStatusCode.OK && result.Response is not null && result.Response.Success)
            {
                result.IsSuccess = true;
            }

            return result;

        }

    }


}
