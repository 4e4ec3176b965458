/*
 * Sends an UpdateClient call to the configured web service and reports only whether it answered
 * 200 OK.
 */
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Panel;
using Application.Contracts.Infrastructure.Shared;
using Application.DTOs.Api.Flights.Airtour.Issue;
using Application.DTOs.Shared;
using Application.Extentions.Shared;
using Application.Objects.Shared;
using Domain.Enums;
using Microsoft.Extensions.Options;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Infrastructure.MemoryParametersUpdaterServices
{
    public class UpdateClientParametersRestClient : IScoped, IUpdateClientParametersRestClient
    {
        private readonly IHttpRestClient _httpRestClient;
        private readonly IOptions<AppConfig> _appConfig;

        public UpdateClientParametersRestClient(IHttpRestClient httpRestClient, IOptions<AppConfig> appConfig)
        {
            _httpRestClient = httpRestClient;
            _appConfig = appConfig;
        }

        public async Task<bool> SendRequestToServer()
        {

            // HashId is stringExtension.EncriptWithDESAlgoritm applied to the Unix time of UTC now
            // plus 60 seconds, as a string, with false as its second argument.
            var request = new HashIdentifierDTOModel()
            {
                HashId = stringExtension.EncriptWithDESAlgoritm(DateTimeExtension.ToUnixDateTime(DateTime.UtcNow.AddSeconds(60)).ToString(), false)
            };

            var apiRequest = new ApiRequest()
            {
                ApiType = ApiType.Rest,
                Data = request,
                Url = $"{_appConfig.Value.webServiceUrl}/UpdateClient",
                HttpRequestDataType = HttpRequestDataType.Json,
                Timeout = 30_000,
                Headers = null
            };


            // The error callback is null, so failures are not logged here; the response is typed
            // as AirtourIssueTicketResponseDTOModel but its body is never read.
            var result = await _httpRestClient.Send<AirtourIssueTicketResponseDTOModel>(apiRequest, null);

            // Any status other than 200 yields false, whatever the body contains.
            return result.StatusCode == HttpStatusCode.OK;

        }
    }
}
