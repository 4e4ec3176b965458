/*
 * Serves the version 1 flight operations: search, book, book with price-change confirmation, issue
 * ticket and retrieve. Each operation has a versioned and a bare route, and the caller's username
 * and password travel inside the request body. Every action first turns those credentials into a
 * client id and then passes the whole request and that id to the matching service's Handle. The
 * service's result is returned unchanged. Search gets the id from the in-memory clients cache,
 * while the other four send a MediatR query. The id lookup must finish before the service call,
 * and whatever the lookup does with unknown credentials decides what the caller sees.
 */
using System.Threading.Tasks;
using Api.Infrastracture.ActionFilters;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.Services.Api.SystemServices;
using Application.DTOs.Api.Flights.System.Issue.Request;
using Application.DTOs.Api.Flights.System.Issue.Response;
using Application.DTOs.Api.Flights.System.Reserve.Request;
using Application.DTOs.Api.Flights.System.Reserve.Response;
using Application.DTOs.Api.Flights.System.Retrieve.Request;
using Application.DTOs.Api.Flights.System.Retrieve.Response;
using Application.DTOs.Api.Flights.System.Search.Request;
using Application.DTOs.Api.Flights.System.Search.Response;
using Application.UseCases.Api.Partners.ClientUsers.Queries;
using Asp.Versioning;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;

namespace Api.Controllers.V1;

[SwaggerTag("پرواز")]
[ApiController]
[ApiVersion("1")]
[ModelValidatorAsync]
public class FlightController : ControllerBase
{
    /// <summary>
    /// Each flight service serves exactly one action below, and each one is called as
    /// Handle(request, clientId).
    /// </summary>
    readonly IFlightSearchService _flightSearchService;
    readonly IFlightReserveService _flightReserveService;
    readonly IFlightReservePriceChangeConfirmService _flightReservePriceChangeConfirmService;
    readonly IFlightIssueService _flightIssueService;
    readonly IFlightRetrieveService _flightRetrieveService;
    /// <summary>
    /// Used only by Search; its contents are reloaded through Update(), which the UpdateClient
    /// endpoint and the providers API key background service call.
    /// </summary>
    readonly IClientsMemoryCache _clientsMemoryCache;
    /// <summary>
    /// Used by the four non-search actions to resolve the client id through
    /// GetClientIdByApiUsernamePassQuery.
    /// </summary>
    readonly IMediator _mediator;
    public FlightController(IFlightSearchService flightSearchService
                          , IFlightReserveService flightReserveService
                          , IFlightReservePriceChangeConfirmService flightReservePriceChangeConfirmService
                          , IFlightIssueService flightIssueService
                          , IFlightRetrieveService flightRetrieveService
                          , IClientsMemoryCache clientsMemoryCache
                          , IMediator mediator)
    {
        _flightSearchService = flightSearchService;
        _flightReserveService = flightReserveService;
        _flightReservePriceChangeConfirmService = flightReservePriceChangeConfirmService;
        _flightIssueService = flightIssueService;
        _flightRetrieveService = flightRetrieveService;
        _clientsMemoryCache = clientsMemoryCache;
        _mediator = mediator;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/FlightSearch")]
    [Route("FlightSearch")]
    public async Task<FlightSearchResponseDTOModel> Search([FromBody] FlightSearchWithCredentialRequestDTOModel request)
    {
        // Unlike the other actions, the lookup here reads from the clients memory cache, so a
        // client added or changed since the last cache Update may resolve differently here than
        // through the mediator query.
        int ClientId = await _clientsMemoryCache.GetClientId(request.Username, request.Password);

        var result = await _flightSearchService.Handle(request, ClientId);
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/FlightBook")]
    [Route("FlightBook")]
    public async Task<BookingResponseDTOModel> Reserve([FromBody] BookingWithCredentialRequestDTOModel request)
    {
        // The query is awaited before the reservation starts, so no booking work happens for
        // credentials that the handler does not resolve.
        int ClientId = await _mediator.Send(new GetClientIdByApiUsernamePassQuery()
        {
            APIUsername = request.Username,
            Password = request.Password
        });
        // The whole request, credentials included, goes to the service alongside the resolved id.
        var result = await _flightReserveService.Handle(request, ClientId);
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/FlightBookWithConfirmPriceChange")]
    [Route("FlightBookWithConfirmPriceChange")]
    public async Task<BookingResponseDTOModel> ReserveWithConfirmPriceChange([FromBody] ReservePriceChangeConfirmWithCredentialRequestDTOModel request)
    {
        // Same credential-to-id lookup as Reserve, sent through the mediator.
        int ClientId = await _mediator.Send(new GetClientIdByApiUsernamePassQuery()
        {
            APIUsername = request.Username,
            Password = request.Password
        });
        var result = await _flightReservePriceChangeConfirmService.Handle(request, ClientId);
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/IssueTicket")]
    [Route("IssueTicket")]
    public async Task<IssueTicketResponseDTOModel> Issue([FromBody] IssueTicketWithCredentialRequestDTOModel request)
    {
        // Same credential-to-id lookup as Reserve; the ticket is issued only after it returns.
        int ClientId = await _mediator.Send(new GetClientIdByApiUsernamePassQuery()
        {
            APIUsername = request.Username,
            Password = request.Password
        });
        var result = await _flightIssueService.Handle(request, ClientId);
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/RetrieveRequest")]
    [Route("RetrieveRequest")]
    public async Task<RetrievePNRResponseDTOModel> Retrieve([FromBody] RetrievePNRWithCredentialRequestDTOModel request)
    {
        // Same credential-to-id lookup as Reserve, done before the retrieve call.
        int ClientId = await _mediator.Send(new GetClientIdByApiUsernamePassQuery()
        {
            APIUsername = request.Username,
            Password = request.Password
        });
        var result = await _flightRetrieveService.Handle(request, ClientId);
        return result;
    }

}
