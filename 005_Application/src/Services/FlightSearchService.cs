/*
 * Sends one search to each of the client's providers and merges the results into a single list.
 * Handle reads the client and its provider links from the clients cache, and for each active
 * provider calls the Turna or Airtour search client by provider type, awaiting each call in turn;
 * other types are skipped. Each provider's reply is mapped to the common item shape and tagged
 * with the provider id and a proposal reference that the reserve step later sends back. A provider
 * whose call fails adds nothing, and the rest of the search still goes ahead.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.Services.Api.SystemServices;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Airtour;
using Application.Contracts.Infrastructure.Api.Flights.Turna;
using Application.DTOs.Api.Flights.Airtour.Search.Air_Available;
using Application.DTOs.Api.Flights.System.Search.Request;
using Application.DTOs.Api.Flights.System.Search.Response;
using Application.DTOs.Api.Flights.Turna.FlightSearch;
using Application.DTOs.Api.Partners;
using Domain.Enums;

namespace Application.Services.Api.SystemServices
{
    /// <summary>
    /// Searches every active provider of the client that has a search client (Turna and Airtour).
    /// </summary>
    public class FlightSearchService : IFlightSearchService, IScoped
    {
        #region Fields

        /// <summary>
        /// The timeout passed to every provider search call.
        /// </summary>
        private const double _timeOut = 30_000;
        private readonly IClientsMemoryCache _clientsMemoryCache;
        private readonly ITurnaSearchRestClient _turnaSearchRestClient;
        private readonly IAirtourSearchRestClient _airtourSearchRestClient;

        #endregion

        #region Constructors

        public FlightSearchService(IClientsMemoryCache clientsMemoryCache, ITurnaSearchRestClient turnaSearchRestClient, IAirtourSearchRestClient airtourSearchRestClient)
        {
            _clientsMemoryCache = clientsMemoryCache;
            _turnaSearchRestClient = turnaSearchRestClient;
            _airtourSearchRestClient = airtourSearchRestClient;
        }

        #endregion

        #region Methods

        public async Task<FlightSearchResponseDTOModel> Handle(FlightSearchRequestDTOModel request, int clientId)
        {
            var client = await _clientsMemoryCache.Find(clientId);
            var flights = new List<FlightSearchItemDTOModel>();
            // Inactive providers are filtered out before any call is made, and the rest are
            // searched one after another, so the merged list keeps the order of ClientProviders.
            foreach (var clientProvider in client.ClientProviders.Where(c => c.Provider.IsActive))
            {
                // There is no default branch, so provider types without a search client add
                // nothing.
                switch ((ProviderType)clientProvider.Provider.ProviderTypeId)
                {
                    case ProviderType.Turna:
                        // AddRange enumerates the lazy Select at once, while the response is still
                        // at hand.
                        flights.AddRange(await SearchTurna(clientProvider, request));
                        break;
                    case ProviderType.Airtour:
                        flights.AddRange(await SearchAirtour(clientProvider, request));
                        break;
                }
            }

            return new FlightSearchResponseDTOModel { Flights = flights };
        }

        /// <summary>
        /// DepartureDate.Value depends on the Required check on the nullable date having run, and
        /// the date is sent as year, month and day joined by hyphens. The reference joins the
        /// session id and token with " ^ " and then appends " | " and the proposal id; ReserveTurna
        /// cuts the proposal id out from after " | ".
        /// </summary>
        private async Task<IEnumerable<FlightSearchItemDTOModel>> SearchTurna(ClientProvidersDTOModel clientProvider, FlightSearchRequestDTOModel request)
        {
            var response = await _turnaSearchRestClient.SendRequest(clientProvider, new TurnaFlightSearchRequestDTOModel
            {
                Origin = request.Origin,
                Destination = request.Destination,
                DepartureDate = request.DepartureDate.Value.ToString("yyyy-MM-dd")
            }, _timeOut);
            // A failed search gives an empty sequence, and so does a null Proposals list, so the
            // other providers' results are still returned.
            if (!response.IsSuccess)
            {
                return [];
            }

            // The reference carries the session, so booking can send it back as Turna's headers.
            return (response.Response.Proposals ?? []).Select(c => new FlightSearchItemDTOModel
            {
                ProviderId = clientProvider.ProviderId,
                FlightProposalReference = $"{response.Response.SessionId} ^ {response.Response.SessionToken} | {c.ProposalId}",
                Airline = c.Airline,
                FlightNumber = c.FlightNumber,
                Origin = c.Origin,
                Destination = c.Destination,
                DepartureDateTime = c.DepartureDateTime,
                Price = c.Price
            });
        }

        /// <summary>
        /// Airtour receives the provider's stored username and password in the request body, and
        /// its FlightId is used unchanged as the proposal reference.
        /// </summary>
        private async Task<IEnumerable<FlightSearchItemDTOModel>> SearchAirtour(ClientProvidersDTOModel clientProvider, FlightSearchRequestDTOModel request)
        {
            var response = await _airtourSearchRestClient.SendRequest(clientProvider, new AirtourFlightSearchRequestDTOModel
            {
                Username = clientProvider.Provider.Username,
                Password = clientProvider.Provider.Password,
                Origin = request.Origin,
                Destination = request.Destination,
                DepartureDate = request.DepartureDate.Value.ToString("yyyy-MM-dd")
            }, _timeOut);
            // As with Turna, a failed call or a null Flights list adds no items.
            if (!response.IsSuccess)
            {
                return [];
            }

            return (response.Response.Flights ?? []).Select(c => new FlightSearchItemDTOModel
            {
                ProviderId = clientProvider.ProviderId,
                FlightProposalReference = c.FlightId,
                Airline = c.Airline,
                FlightNumber = c.FlightNumber,
                Origin = c.Origin,
                Destination = c.Destination,
                DepartureDateTime = c.DepartureDateTime,
                Price = c.Price
            });
        }

        #endregion
    }
}
