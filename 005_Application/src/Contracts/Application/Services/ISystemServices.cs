/*
 * Entry points of the flight system's use cases: search, reserve, confirm a changed reserve price,
 * issue and retrieve. Each takes a request DTO together with the calling client's Id and returns
 * its own response DTO.
 */
using Application.DTOs.Api.Flights.System.Issue.Request;
using Application.DTOs.Api.Flights.System.Issue.Response;
using Application.DTOs.Api.Flights.System.Reserve.Request;
using Application.DTOs.Api.Flights.System.Reserve.Response;
using Application.DTOs.Api.Flights.System.Retrieve.Request;
using Application.DTOs.Api.Flights.System.Retrieve.Response;
using Application.DTOs.Api.Flights.System.Search.Request;
using Application.DTOs.Api.Flights.System.Search.Response;

namespace Application.Contracts.Application.Services.Api.SystemServices;

public interface IFlightSearchService
{
    Task<FlightSearchResponseDTOModel> Handle(FlightSearchRequestDTOModel request, int clientId);
}

public interface IFlightReserveService
{
    Task<BookingResponseDTOModel> Handle(BookingRequestDTOModel request, int clientId);
}

public interface IFlightReservePriceChangeConfirmService
{
    Task<BookingResponseDTOModel> Handle(ReservePriceChangeConfirmRequestDTOModel request, int clientId);
}

public interface IFlightIssueService
{
    Task<IssueTicketResponseDTOModel> Handle(IssueTicketRequestDTOModel request, int clientId);
}

public interface IFlightRetrieveService
{
    Task<RetrievePNRResponseDTOModel> Handle(RetrievePNRRequestDTOModel request, int clientId);
}

/// <summary>
/// Unlike the other services this takes no request and no client Id, so it works on stored requests
/// alone.
/// </summary>
public interface IVerifyRequestsService
{
    Task Handle();
}
