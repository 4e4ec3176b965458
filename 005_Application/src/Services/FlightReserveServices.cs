/*
 * Creates a reservation and, for Turna, lets the client accept a changed price.
 * FlightReserveService first inserts a Requests row in ReserveCancelled with the passengers as
 * JSON, then runs the provider's steps, which update the row's provider reservation id, price and
 * status; any failure that saves nothing leaves the row cancelled. A Turna reserve that reports a
 * price change puts the row in ReservePriceChanged and returns IsPriceChanged, and
 * FlightReservePriceChangeConfirmService then reserves the same basket again. The returned
 * ReservationId is the row id, which the issue and retrieve services take back in later calls.
 */
using System.Text.Json;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.Services.Api.SystemServices;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.Flights.System.Reserve.Request;
using Application.DTOs.Api.Flights.System.Reserve.Response;
using Application.DTOs.Api.Flights.Travelist.Reserve.CheckOffer;
using Application.DTOs.Api.Flights.Turna.Reserve.Allocate;
using Application.DTOs.Api.Flights.Turna.Reserve.Reserve;
using Application.DTOs.Api.Partners;
using Application.Exceptions.Api;
using Domain.Enums;
using Domain.Models.Bookings;

namespace Application.Services.Api.SystemServices
{
    /// <summary>
    /// Books a proposal: a Requests row, then Turna's allocate and reserve, or Travelist's check offer.
    /// </summary>
    public class FlightReserveService : FlightServiceBase, IFlightReserveService, IScoped
    {
        #region Fields

        private readonly ITurnaAllocateRestClient _turnaAllocateRestClient;
        private readonly ITurnaReserveRestClient _turnaReserveRestClient;
        private readonly ITravelistCheckOfferRestClient _travelistCheckOfferRestClient;

        #endregion

        #region Constructors

        public FlightReserveService(IClientsMemoryCache clientsMemoryCache, IRepository<RequestsModel> requestsRepository,
                                    ITurnaAllocateRestClient turnaAllocateRestClient, ITurnaReserveRestClient turnaReserveRestClient,
                                    ITravelistCheckOfferRestClient travelistCheckOfferRestClient)
            : base(clientsMemoryCache, requestsRepository)
        {
            _turnaAllocateRestClient = turnaAllocateRestClient;
            _turnaReserveRestClient = turnaReserveRestClient;
            _travelistCheckOfferRestClient = travelistCheckOfferRestClient;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The provider type is checked before anything is written, so an unsupported provider
        /// leaves no row behind; the exception message names the rejected field.
        /// </summary>
        public async Task<BookingResponseDTOModel> Handle(BookingRequestDTOModel request, int clientId)
        {
            var clientProvider = await FindClientProvider(clientId, request.ProviderId);
            var providerType = (ProviderType)clientProvider.Provider.ProviderTypeId;
            if (providerType != ProviderType.Turna && providerType != ProviderType.Travelist)
            {
                throw new InvalidInputParametersException("ProviderId");
            }

            // The row starts as ReserveCancelled, so a provider failure with no later save still
            // reads as cancelled. Its id must exist after the insert, because every provider call
            // and the response use it.
            var row = await _requestsRepository.InsertAsync(new RequestsModel
            {
                ClientId = clientId,
                ProviderId = request.ProviderId,
                RequestStatusTypeId = (int)RequestStatusType.ReserveCancelled,
                RegDateTime = DateTime.UtcNow,
                FlightProposalReference = request.FlightProposalReference,
                Passengers = JsonSerializer.Serialize(request.Passengers)
            });

            // Only the Turna path can report a price change; CheckTravelistOffer always returns
            // false.
            var isPriceChanged = providerType == ProviderType.Turna
                ? await ReserveTurna(row, request, clientProvider)
                : await CheckTravelistOffer(row, clientProvider);

            // Status and Price are read back from the row after the provider step. For example, if
            // the Turna allocate fails the row is left as inserted, so the response shows
            // ReserveCancelled with IsPriceChanged false.
            return new BookingResponseDTOModel
            {
                ReservationId = row.Id.ToString(),
                Status = (RequestStatusType)row.RequestStatusTypeId,
                Price = row.Price,
                IsPriceChanged = isPriceChanged
            };
        }

        /// <summary>
        /// Makes two calls: allocate turns the proposal into a basket with a price, then reserve
        /// attaches the passengers to that basket. Returns true only when reserve failed and
        /// flagged a price change.
        /// </summary>
        private async Task<bool> ReserveTurna(RequestsModel row, BookingRequestDTOModel request, ClientProvidersDTOModel clientProvider)
        {
            var reference = request.FlightProposalReference;
            // ProposalId is the text after the first " | " in the reference that SearchTurna
            // built. For "S ^ T | 42", IndexOf returns 5, so the slice starts at 8 and gives "42".
            var allocate = await _turnaAllocateRestClient.SendRequest(row.Id.ToString(), reference, new TurnaAllocateRequestDTOModel
            {
                ProposalId = reference[(reference.IndexOf(" | ") + 3)..].Trim()
            }, clientProvider);
            // A failed allocate returns before SaveStatus, leaving the row as inserted:
            // ReserveCancelled with no basket id.
            if (!allocate.IsSuccess)
            {
                return false;
            }

            // The basket id and the allocate price are set on the row before reserve, so they are
            // saved even when reserve fails; the price-change confirm and issue steps read this
            // basket id back.
            row.ProviderReservationId = allocate.Response.BasketId.ToString();
            row.Price = allocate.Response.Price;
            var reserve = await _turnaReserveRestClient.SendRequest(row.Id.ToString(), reference, new TurnaReserveRequestDTOModel
            {
                BasketId = allocate.Response.BasketId,
                Passengers = request.Passengers
            }, clientProvider);

            // A price change is recognised only on a failed reserve whose response sets
            // IsPriceChanged; the == true comparison also handles a null Response.
            var isPriceChanged = !reserve.IsSuccess && reserve.Response?.IsPriceChanged == true;
            // On success or on a price change, the reserve's TotalPrice replaces the allocate
            // price, so a price-changed row shows the new price the client is asked to accept; on
            // a plain failure the allocate price stays.
            if (reserve.IsSuccess || isPriceChanged)
            {
                row.Price = reserve.Response.TotalPrice;
            }

            // For example, IsSuccess false with IsPriceChanged true gives ReservePriceChanged and
            // returns true, while IsSuccess false without the flag gives ReserveCancelled and
            // returns false.
            await SaveStatus(row, reserve.IsSuccess ? RequestStatusType.ReserveSucceeded
                                : isPriceChanged ? RequestStatusType.ReservePriceChanged
                                : RequestStatusType.ReserveCancelled);
            return isPriceChanged;
        }

        /// <summary>
        /// Travelist's proposal reference is its buy_id.
        /// </summary>
        private async Task<bool> CheckTravelistOffer(RequestsModel row, ClientProvidersDTOModel clientProvider)
        {
            // A successful offer check both reserves and prices: the row takes Travelist's
            // reservation_id and price and moves to ReserveSucceeded. A failure saves nothing, so
            // the row stays ReserveCancelled.
            var response = await _travelistCheckOfferRestClient.SendRequest(row.Id.ToString(), clientProvider, new TravelistCheckOfferRequestDTOModel
            {
                buy_id = row.FlightProposalReference
            });
            if (response.IsSuccess)
            {
                row.ProviderReservationId = response.Response.data.reservation_id;
                row.Price = response.Response.data.price;
                await SaveStatus(row, RequestStatusType.ReserveSucceeded);
            }

            // Travelist has no price-change step here, so every path returns false.
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Confirms a Turna reservation whose price changed: reserves its basket again at the new price.
    /// </summary>
    public class FlightReservePriceChangeConfirmService : FlightServiceBase, IFlightReservePriceChangeConfirmService, IScoped
    {
        #region Fields

        private readonly ITurnaReserveRestClient _turnaReserveRestClient;

        #endregion

        #region Constructors

        public FlightReservePriceChangeConfirmService(IClientsMemoryCache clientsMemoryCache, IRepository<RequestsModel> requestsRepository,
                                                      ITurnaReserveRestClient turnaReserveRestClient)
            : base(clientsMemoryCache, requestsRepository)
        {
            _turnaReserveRestClient = turnaReserveRestClient;
        }

        #endregion

        #region Methods

        public async Task<BookingResponseDTOModel> Handle(ReservePriceChangeConfirmRequestDTOModel request, int clientId)
        {
            // Only rows in ReservePriceChanged are looked up. In these services only ReserveTurna
            // sets that status, so the row holds a Turna basket id and the Turna reserve client is
            // used without a provider-type check.
            var row = await FindRequest(request.ReservationId, clientId, RequestStatusType.ReservePriceChanged);
            var clientProvider = await FindClientProvider(clientId, row.ProviderId);

            // The basket id and passengers come from the row, not from the request, so the client
            // sends only the reservation id; the passengers are rebuilt from the JSON stored at
            // booking.
            var reserve = await _turnaReserveRestClient.SendRequest(row.Id.ToString(), row.FlightProposalReference, new TurnaReserveRequestDTOModel
            {
                BasketId = long.Parse(row.ProviderReservationId),
                Passengers = JsonSerializer.Deserialize<List<PassengerDTOModel>>(row.Passengers)
            }, clientProvider);
            // On success the new TotalPrice replaces the stored price; on failure the price shown
            // when the change was reported stays on the row.
            if (reserve.IsSuccess)
            {
                row.Price = reserve.Response.TotalPrice;
            }

            // A second failure is not offered again: the row moves to ReserveCancelled, not back
            // to ReservePriceChanged.
            await SaveStatus(row, reserve.IsSuccess ? RequestStatusType.ReserveSucceeded : RequestStatusType.ReserveCancelled);
            // IsPriceChanged is left at its default of false.
            return new BookingResponseDTOModel
            {
                ReservationId = row.Id.ToString(),
                Status = (RequestStatusType)row.RequestStatusTypeId,
                Price = row.Price
            };
        }

        #endregion
    }
}
