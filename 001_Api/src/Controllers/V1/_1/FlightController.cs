/*
 * Serves the version 1.1 flight operations, which are the same five as version 1. Callers must be
 * authenticated, so the request bodies carry no username or password. The client id comes from
 * ICurrentClientUserContext instead of a credential lookup, and each action passes it with the
 * request to the matching service's Handle. Only versioned routes exist here, so the "v1.1" path
 * segment keeps these actions apart from the version 1 controller's routes of the same name.
 */
using System.Threading.Tasks;
using Api.Infrastracture.ActionFilters;
using Application.Contracts.Application.Services.Api.SystemServices;
using Application.DTOs.Api.Flights.System.Issue.Request;
using Application.DTOs.Api.Flights.System.Issue.Response;
using Application.DTOs.Api.Flights.System.Reserve.Request;
using Application.DTOs.Api.Flights.System.Reserve.Response;
using Application.DTOs.Api.Flights.System.Retrieve.Request;
using Application.DTOs.Api.Flights.System.Retrieve.Response;
using Application.DTOs.Api.Flights.System.Search.Request;
using Application.DTOs.Api.Flights.System.Search.Response;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Application.Contracts.Application.Identities.Api;
using Swashbuckle.AspNetCore.Annotations;

namespace Api.Controllers.V1._1;

[SwaggerTag("پرواز")]
[ApiController]
[ApiVersion("1.1")]
[Authorize]
[ModelValidatorAsync]
public class FlightController : ControllerBase
{
    readonly IFlightSearchService _flightSearchService;
    readonly IFlightReserveService _flightReserveService;
    readonly IFlightReservePriceChangeConfirmService _flightReservePriceChangeConfirmService;
    readonly IFlightIssueService _flightIssueService;
    readonly IFlightRetrieveService _flightRetrieveService;
    /// <summary>
    /// Supplies the client id for the current request; it replaces the username and password lookup
    /// that version 1 performs.
    /// </summary>
    readonly ICurrentClientUserContext _currentClientUserContext;

    public FlightController(IFlightSearchService flightSearchService
                          , IFlightReserveService flightReserveService
                          , IFlightReservePriceChangeConfirmService flightReservePriceChangeConfirmService
                          , IFlightIssueService flightIssueService
                          , IFlightRetrieveService flightRetrieveService
                          , ICurrentClientUserContext currentClientUserContext)
    {
        _flightSearchService = flightSearchService;
        _flightReserveService = flightReserveService;
        _flightReservePriceChangeConfirmService = flightReservePriceChangeConfirmService;
        _flightIssueService = flightIssueService;
        _flightRetrieveService = flightRetrieveService;
        _currentClientUserContext = currentClientUserContext;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/FlightSearch")]
    public async Task<FlightSearchResponseDTOModel> Search([FromBody] FlightSearchRequestDTOModel request)
    {
        // The client id is read at call time, inside the action, so it reflects the caller of this
        // request.
        var result = await _flightSearchService.Handle(request, _currentClientUserContext.GetClientId());
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/FlightBook")]
    public async Task<BookingResponseDTOModel> Reserve([FromBody] BookingRequestDTOModel request)
    {
        // Same service as version 1 booking, fed the context's client id instead of a credential
        // lookup.
        var result = await _flightReserveService.Handle(request, _currentClientUserContext.GetClientId());
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/FlightBookWithConfirmPriceChange")]
    public async Task<BookingResponseDTOModel> ReserveWithConfirmPriceChange([FromBody] ReservePriceChangeConfirmRequestDTOModel request)
    {
        // The price-change confirmation flow likewise takes its client id from the current user
        // context.
        var result = await _flightReservePriceChangeConfirmService.Handle(request, _currentClientUserContext.GetClientId());
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/IssueTicket")]
    public async Task<IssueTicketResponseDTOModel> Issue([FromBody] IssueTicketRequestDTOModel request)
    {
        // Ticket issue uses the same context-supplied client id.
        var result = await _flightIssueService.Handle(request, _currentClientUserContext.GetClientId());
        return result;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/RetrieveRequest")]
    public async Task<RetrievePNRResponseDTOModel> Retrieve([FromBody] RetrievePNRRequestDTOModel request)
    {
        // Retrieve uses the same context-supplied client id; its request type carries no
        // credentials.
        var result = await _flightRetrieveService.Handle(request, _currentClientUserContext.GetClientId());
        return result;
    }
}
