/*
 * Gives the booking services three helpers: find a client's active link to a provider through the
 * clients memory cache, load one of that client's reservation rows with a status check, and write
 * a new status back. Both lookups throw InvalidInputParametersException naming the bad input, so
 * callers never get null back.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.Partners;
using Application.Exceptions.Api;
using Domain.Enums;
using Domain.Models.Bookings;

namespace Application.Services.Api.SystemServices
{
    /// <summary>
    /// What the booking services share: the client's provider, and the client's own reservation rows.
    /// </summary>
    public abstract class FlightServiceBase
    {
        #region Fields

        protected readonly IClientsMemoryCache _clientsMemoryCache;
        protected readonly IRepository<RequestsModel> _requestsRepository;

        #endregion

        #region Constructors

        protected FlightServiceBase(IClientsMemoryCache clientsMemoryCache, IRepository<RequestsModel> requestsRepository)
        {
            _clientsMemoryCache = clientsMemoryCache;
            _requestsRepository = requestsRepository;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the client from the cache, not the database. An unknown client, a provider the
        /// client has no link to, and an inactive provider all end in the same ProviderId
        /// exception. Two links to one provider make SingleOrDefault throw instead.
        /// </summary>
        protected async Task<ClientProvidersDTOModel> FindClientProvider(int clientId, int providerId)
        {
            var client = await _clientsMemoryCache.Find(clientId);
            return client?.ClientProviders.SingleOrDefault(c => c.ProviderId == providerId && c.Provider.IsActive)
                   ?? throw new InvalidInputParametersException("ProviderId");
        }

        /// <summary>
        /// The client's reservation, refused when it belongs to another client or is in none of the given statuses.
        /// </summary>
        protected async Task<RequestsModel> FindRequest(string reservationId, int clientId, params RequestStatusType[] statuses)
        {
            // A reservationId that is not an integer is looked up as id 0 rather than failing the
            // parse.
            var id = int.TryParse(reservationId, out var value) ? value : 0;
            // ClientId is part of the same query, so another client's reservation looks exactly
            // like a missing one.
            var row = await _requestsRepository.SingleOrDefaultAsync(c => c.Id == id && c.ClientId == clientId);
            // An empty statuses list accepts a row in any status.
            if (row == null || (statuses.Length > 0 && !statuses.Contains((RequestStatusType)row.RequestStatusTypeId)))
            {
                throw new InvalidInputParametersException("ReservationId");
            }

            return row;
        }

        /// <summary>
        /// Changes the row in place before saving, and with the shown Repository, UpdateAsync saves
        /// at once, so each call is its own commit.
        /// </summary>
        protected Task SaveStatus(RequestsModel row, RequestStatusType status)
        {
            row.RequestStatusTypeId = (int)status;
            return _requestsRepository.UpdateAsync(row);
        }

        #endregion
    }
}
