/*
 * Moves reservations past the booking stage and reports on them. FlightIssueService takes a row
 * that reached ReserveSucceeded, drives the provider's ticketing calls and stores the resulting
 * status; Turna rows land in IssueQueued, which VerifyRequestsService later settles by polling the
 * Turna basket. FlightRetrieveService reads any of the client's rows and, for Turna rows that have
 * a basket, adds the PNR and ticket numbers from the same basket call. The Requests row is the
 * shared state: ProviderReservationId holds the Turna basket id or the Travelist reservation id
 * written during reserve, and Passengers holds the JSON written at that time.
 */
using System.Text.Json;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.Services.Api.SystemServices;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.Flights.System.Issue.Request;
using Application.DTOs.Api.Flights.System.Issue.Response;
using Application.DTOs.Api.Flights.System.Reserve.Request;
using Application.DTOs.Api.Flights.System.Retrieve.Request;
using Application.DTOs.Api.Flights.System.Retrieve.Response;
using Application.DTOs.Api.Flights.Travelist.Issue.Book;
using Application.DTOs.Api.Flights.Turna.Issue.CheckOut;
using Application.DTOs.Api.Flights.Turna.Issue.Payment;
using Application.DTOs.Api.Flights.Turna.Retrieve;
using Application.Objects.Shared;
using Domain.Enums;
using Domain.Models.Bookings;
using Domain.Models.Partners;

namespace Application.Services.Api.SystemServices
{
    /// <summary>
    /// Tickets a reserved row: Turna's checkout and payment queue it until the basket is ticketed; Travelist's
    /// booking tickets it at once.
    /// </summary>
    public class FlightIssueService : FlightServiceBase, IFlightIssueService, IScoped
    {
        #region Fields

        private readonly ITurnaCheckoutRestClient _turnaCheckoutRestClient;
        private readonly ITurnaPaymentRestClient _turnaPaymentRestClient;
        private readonly ITravelistBookingRestClient _travelistBookingRestClient;

        #endregion

        #region Constructors

        public FlightIssueService(IClientsMemoryCache clientsMemoryCache, IRepository<RequestsModel> requestsRepository,
                                  ITurnaCheckoutRestClient turnaCheckoutRestClient, ITurnaPaymentRestClient turnaPaymentRestClient,
                                  ITravelistBookingRestClient travelistBookingRestClient)
            : base(clientsMemoryCache, requestsRepository)
        {
            _turnaCheckoutRestClient = turnaCheckoutRestClient;
            _turnaPaymentRestClient = turnaPaymentRestClient;
            _travelistBookingRestClient = travelistBookingRestClient;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up the client's row and the client's link to that row's provider, then branches on
        /// provider type; the row id string serves as the reservation id sent to providers and
        /// returned to the caller.
        /// </summary>
        public async Task<IssueTicketResponseDTOModel> Handle(IssueTicketRequestDTOModel request, int clientId)
        {
            // The lookup is given ReserveSucceeded as the expected status, the state of a row
            // about to be ticketed.
            var row = await FindRequest(request.ReservationId, clientId, RequestStatusType.ReserveSucceeded);
            var clientProvider = await FindClientProvider(clientId, row.ProviderId);
            var reservationId = row.Id.ToString();

            RequestStatusType status;
            // Any provider type other than Turna takes the Travelist branch.
            if ((ProviderType)clientProvider.Provider.ProviderTypeId == ProviderType.Turna)
            {
                // For Turna rows ProviderReservationId is the basket id that ReserveTurna stored
                // as BasketId.ToString(), so it parses back to a long; a non-numeric value makes
                // long.Parse throw before any provider call is made.
                var basketId = long.Parse(row.ProviderReservationId);
                var checkout = await _turnaCheckoutRestClient.SendRequest(reservationId, row.FlightProposalReference,
                    new TurnaCheckOutRequestDTOModel { BasketId = basketId }, clientProvider);
                // Payment is sent only when checkout succeeded, because && short-circuits; a
                // failed checkout and a failed payment both give IssueFailed.
                var isPaid = checkout.IsSuccess && (await _turnaPaymentRestClient.SendRequest(reservationId, row.FlightProposalReference,
                    new TurnaPaymentRequestDTOModel { BasketId = basketId }, clientProvider)).IsSuccess;
                // A paid basket is not yet ticketed, so the row waits in IssueQueued until
                // VerifyRequestsService moves it to IssueSucceeded or IssueFailed.
                status = isPaid ? RequestStatusType.IssueQueued : RequestStatusType.IssueFailed;
            }
            else
            {
                // Travelist receives its own reservation id from the row and the passenger list
                // rebuilt from the JSON that FlightReserveService serialized at booking; a
                // successful booking is final, so no queue step follows.
                var booking = await _travelistBookingRestClient.SendRequest(reservationId, new TravelistBookingRequestDTOModel
                {
                    reservation_id = row.ProviderReservationId,
                    passengers = JsonSerializer.Deserialize<List<PassengerDTOModel>>(row.Passengers)
                }, clientProvider);
                status = booking.IsSuccess ? RequestStatusType.IssueSucceeded : RequestStatusType.IssueFailed;
            }

            // The status is stored before the response is built, so the saved row and the returned
            // status agree.
            await SaveStatus(row, status);
            return new IssueTicketResponseDTOModel { ReservationId = reservationId, Status = status };
        }

        #endregion
    }

    /// <summary>
    /// Asks Turna for each queued row's basket: ticketed ones succeed, failed ones fail, others stay queued.
    /// </summary>
    public class VerifyRequestsService : IVerifyRequestsService, IScoped
    {
        #region Fields

        private readonly IRepository<RequestsModel> _requestsRepository;
        private readonly IRepository<ProvidersModel> _providersRepository;
        private readonly ITurnaGetBasketRestClient _turnaGetBasketRestClient;

        #endregion

        #region Constructors

        public VerifyRequestsService(IRepository<RequestsModel> requestsRepository, IRepository<ProvidersModel> providersRepository,
                                     ITurnaGetBasketRestClient turnaGetBasketRestClient)
        {
            _requestsRepository = requestsRepository;
            _providersRepository = providersRepository;
            _turnaGetBasketRestClient = turnaGetBasketRestClient;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Polls every row in IssueQueued, one at a time; rows whose basket is still in progress,
        /// or whose basket call fails, stay unchanged and are checked again on the next run.
        /// </summary>
        public async Task Handle()
        {
            // In FlightIssueService only the Turna branch sets IssueQueued, so each row found here
            // carries a Turna basket id; no provider-type filter is applied.
            var queued = await _requestsRepository.ExecuteQuery(_requestsRepository.SelectAllAsQuerable()
                .Where(c => c.RequestStatusTypeId == (int)RequestStatusType.IssueQueued));
            foreach (var row in queued)
            {
                // The provider is read from the repository rather than from the client cache, and
                // the row's ClientId is passed on separately, so this runs without any client
                // context.
                var provider = await _providersRepository.SingleOrDefaultAsync(c => c.Id == row.ProviderId);
                var basket = await GetTurnaBasket(_turnaGetBasketRestClient, row, provider);
                // Status is compared as exact, case-sensitive strings, and any other value or a
                // null response keeps the row queued. For example, IsSuccess true with "Ticketed"
                // gives IssueSucceeded, with "Failed" gives IssueFailed, and with "Pending" leaves
                // the row in IssueQueued.
                var status = basket.Response?.Status;
                if (basket.IsSuccess && (status == "Ticketed" || status == "Failed"))
                {
                    row.RequestStatusTypeId = (int)(status == "Ticketed" ? RequestStatusType.IssueSucceeded : RequestStatusType.IssueFailed);
                    await _requestsRepository.UpdateAsync(row);
                }
            }
        }

        /// <summary>
        /// Shared by the poller and FlightRetrieveService. It builds the basket request from the
        /// row, using the row id as the reservation id and parsing ProviderReservationId as the
        /// basket id, so callers must pass a row whose id is numeric; FlightRetrieveService checks
        /// for null first.
        /// </summary>
        internal static Task<ApiResponse<TurnaGetBasketResponseDTOModel>> GetTurnaBasket(ITurnaGetBasketRestClient turnaGetBasketRestClient, RequestsModel row, ProvidersModel provider)
        {
            return turnaGetBasketRestClient.SendRequest(row.Id.ToString(), row.FlightProposalReference,
                new TurnaGetBasketRequestDTOModel { BasketId = long.Parse(row.ProviderReservationId) }, row.ClientId, provider);
        }

        #endregion
    }

    /// <summary>
    /// A reservation's status, with the PNR and ticket numbers of a Turna basket.
    /// </summary>
    public class FlightRetrieveService : FlightServiceBase, IFlightRetrieveService, IScoped
    {
        #region Fields

        private readonly ITurnaGetBasketRestClient _turnaGetBasketRestClient;

        #endregion

        #region Constructors

        public FlightRetrieveService(IClientsMemoryCache clientsMemoryCache, IRepository<RequestsModel> requestsRepository,
                                     ITurnaGetBasketRestClient turnaGetBasketRestClient)
            : base(clientsMemoryCache, requestsRepository)
        {
            _turnaGetBasketRestClient = turnaGetBasketRestClient;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves nothing itself: it returns the row's stored status without asking any provider,
        /// then fills in the PNR and ticket numbers from a Turna basket when there is one.
        /// </summary>
        public async Task<RetrievePNRResponseDTOModel> Handle(RetrievePNRRequestDTOModel request, int clientId)
        {
            // No expected status is passed, so a row in any state can be retrieved.
            var row = await FindRequest(request.ReservationId, clientId);
            var result = new RetrievePNRResponseDTOModel { ReservationId = row.Id.ToString(), Status = (RequestStatusType)row.RequestStatusTypeId };
            var clientProvider = await FindClientProvider(clientId, row.ProviderId);
            // ProviderReservationId is still null for a Turna row whose allocate call failed,
            // because ReserveTurna assigns it only after a successful allocate; such rows, and all
            // non-Turna rows, return with PNR and TicketNumbers left null.
            if ((ProviderType)clientProvider.Provider.ProviderTypeId == ProviderType.Turna && row.ProviderReservationId != null)
            {
                var basket = await VerifyRequestsService.GetTurnaBasket(_turnaGetBasketRestClient, row, clientProvider.Provider);
                // The basket call's IsSuccess is not checked; a failed call contributes whatever
                // Response holds, or nulls when Response is null.
                result.PNR = basket.Response?.PNR;
                result.TicketNumbers = basket.Response?.TicketNumbers;
            }

            return result;
        }

        #endregion
    }
}
