/*
 * Contracts for the per-supplier HTTP clients, with one namespace for each supplier. Each call
 * returns an ApiResponse that wraps the supplier's reply DTO. Search clients take the
 * client-provider pair, the request and a timeout. Booking-step clients add the reservation id so
 * the call can be tied to a booking, and for one supplier they also take a proposal reference.
 */
using Application.DTOs.Api.Flights.Airtour.Search.Air_Available;
using Application.DTOs.Api.Flights.Travelist.Authentication.Login;
using Application.DTOs.Api.Flights.Travelist.Issue.Book;
using Application.DTOs.Api.Flights.Travelist.Reserve.CheckOffer;
using Application.DTOs.Api.Flights.Turna.FlightSearch;
using Application.DTOs.Api.Flights.Turna.Issue.CheckOut;
using Application.DTOs.Api.Flights.Turna.Issue.Payment;
using Application.DTOs.Api.Flights.Turna.Reserve.Allocate;
using Application.DTOs.Api.Flights.Turna.Reserve.Reserve;
using Application.DTOs.Api.Flights.Turna.Retrieve;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Models.Partners;

namespace Application.Contracts.Infrastructure.Api.Flights.Airtour
{
    public interface IAirtourSearchRestClient
    {
        /// <summary>
        /// Takes the same ClientProvidersDTOModel that IProviderSearchErrorLogger records, with its
        /// ClientId and ProviderId, when a search fails.
        /// </summary>
        Task<ApiResponse<AirtourFlightSearchResponseDTOModel>> SendRequest(ClientProvidersDTOModel clientProvider, AirtourFlightSearchRequestDTOModel request, double timeOut);
    }
}

namespace Application.Contracts.Infrastructure.Api.Flights.Travelist
{
    public interface ITravelistAuthenticationRestClient
    {
        /// <summary>
        /// Login takes the ProvidersModel itself, matching IProviderAuthenticationLogger, which
        /// records that model's Id with the call.
        /// </summary>
        Task<ApiResponse<TravelistLoginResponseDTOModel>> SendRequest(ProvidersModel provider, TravelistLoginRequestDTOModel request);
    }

    public interface ITravelistBookingRestClient
    {
        /// <summary>
        /// The argument order differs from the offer check: here the request comes before the
        /// client-provider pair.
        /// </summary>
        Task<ApiResponse<TravelistBookingResponseDTOModel>> SendRequest(string reservationID, TravelistBookingRequestDTOModel request, ClientProvidersDTOModel clientProvider);
    }

    public interface ITravelistCheckOfferRestClient
    {
        Task<ApiResponse<TravelistCheckOfferResponseDTOModel>> SendRequest(string reservationID, ClientProvidersDTOModel clientProvider, TravelistCheckOfferRequestDTOModel request);
    }
}

namespace Application.Contracts.Infrastructure.Api.Flights.Turna
{
    public interface ITurnaSearchRestClient
    {
        Task<ApiResponse<TurnaFlightSearchResponseDTOModel>> SendRequest(ClientProvidersDTOModel clientProvider, TurnaFlightSearchRequestDTOModel request, double timeOut);
    }

    public interface ITurnaAllocateRestClient
    {
        /// <summary>
        /// Allocate, reserve, checkout and payment share one argument order: reservation id,
        /// proposal reference, request, then the client-provider pair.
        /// </summary>
        Task<ApiResponse<TurnaAllocateResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx, TurnaAllocateRequestDTOModel request, ClientProvidersDTOModel clientProvider);
    }

    public interface ITurnaReserveRestClient
    {
        Task<ApiResponse<TurnaReserveResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx, TurnaReserveRequestDTOModel request, ClientProvidersDTOModel clientProvider);
    }

    public interface ITurnaCheckoutRestClient
    {
        Task<ApiResponse<TurnaCheckOutResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx, TurnaCheckOutRequestDTOModel request, ClientProvidersDTOModel clientProvider);
    }

    public interface ITurnaPaymentRestClient
    {
        Task<ApiResponse<TurnaPaymentResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx, TurnaPaymentRequestDTOModel request, ClientProvidersDTOModel clientProvider);
    }

    public interface ITurnaGetBasketRestClient
    {
        /// <summary>
        /// Takes a client Id and a ProvidersModel separately instead of the client-provider pair,
        /// so callers supply the two on their own.
        /// </summary>
        Task<ApiResponse<TurnaGetBasketResponseDTOModel>> SendRequest(string reservationID, string flightProposalReferenceEx, TurnaGetBasketRequestDTOModel request, int ClientId, ProvidersModel provider);
    }
}
