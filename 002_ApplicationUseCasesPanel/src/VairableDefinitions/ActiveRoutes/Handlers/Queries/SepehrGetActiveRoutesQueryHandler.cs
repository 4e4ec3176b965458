/*
 * Fetches a provider's active routes from the Sepehr service and maps them to city-to-city route
 * pairs. Airports come from the memory cache and are keyed by upper-cased code, so the IATA codes
 * in the response match regardless of case. Routes whose origin or destination airport is not in
 * the cache are dropped. Routes that map to the same city pair are collapsed into one. A failed
 * call or an empty route list yields an empty result rather than an error.
 */
using Application.Contracts.Infrastructure.Panel.ActiveRoutes;
using Application.Contracts.Application.MemoryCache.Shared;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Request;
using Application.DTOs.Shared.Flights;
using Application.Enums.Panel;
using Application.UseCases.Panel.VairableDefinitions.ActiveRoutes.Queries;
using Domain.Models.VairableDefinitions;
using MediatR;

namespace Application.UseCases.Panel.VairableDefinitions.ActiveRoutes.Handlers.Queries
{

    public class SepehrGetActiveRoutesQueryHandler : IRequestHandler<SepehrGetActiveRoutesQuery, List<FlightRouteOriginDestinationDTOModel>>
    {
        #region Fields

        private readonly ISepehrActiveRoutesRestClient _sepehrActiveRoutesRestClient;
        private readonly IAirportsMemoryCache _airportsMemoryCache;

        #endregion

        #region Constructors

        public SepehrGetActiveRoutesQueryHandler(ISepehrActiveRoutesRestClient sepehrActiveRoutesRestClient, IRepository<AirportsModel> airportsRepository, IAirportsMemoryCache airportsMemoryCache)
        {
            _sepehrActiveRoutesRestClient = sepehrActiveRoutesRestClient;
            _airportsMemoryCache = airportsMemoryCache;
        }

        #endregion

        #region Methods

        public async Task<List<FlightRouteOriginDestinationDTOModel>> Handle(SepehrGetActiveRoutesQuery inputParams, CancellationToken cancellationToken)
        {
            var airportsList = await _airportsMemoryCache.GetAll();
            // ToDictionary throws if two cached airports share the same code after upper-casing.
            var airports = airportsList.ToDictionary(c => c.AirportCode.ToUpper(), c => c);

            // The credentials come from the query's provider info. Supplier webservice flights are
            // explicitly not requested.
            var request = new SepehrActiveRouteRequestDTOModel
            {
                UserName = inputParams.ProviderInfoForActiveRoutes.Username,
                Password = inputParams.ProviderInfoForActiveRoutes.Password,
                FetchSupplierWebserviceFlights = false
            };
            var response = await _sepehrActiveRoutesRestClient.SendRequest(inputParams.ProviderInfoForActiveRoutes.Url, request);

            // Success is checked first, so the route list is read only from a successful response.
            // Either a failure or zero routes returns an empty list.
            if (!response.IsSuccess || !response.Response.ActiveRouteList.Any())
                return new List<FlightRouteOriginDestinationDTOModel>();

            var routes = new List<FlightRouteOriginDestinationDTOModel>();

            foreach (var r in response.Response.ActiveRouteList)
            {
                var origin = airports.GetValueOrDefault(r.OriginIataCode.ToUpper());
                var destination = airports.GetValueOrDefault(r.DestinationIataCode.ToUpper());

                if (origin != null && destination != null)
                {
                    // Both ends use the airport's CityId, so two airports in one city produce the
                    // same key. With LocationType.City and id 12, the key becomes "City_12".
                    var cityOrCountryOriginId = origin.CityId;
                    var cityOrCountryDestinationId = destination.CityId;

                    routes.Add(new FlightRouteOriginDestinationDTOModel
                    {
                        Origin = $"{LocationType.City}_{cityOrCountryOriginId}",
                        Destination = $"{LocationType.City}_{cityOrCountryDestinationId}"
                    });
                }

            }


            // Grouping on the origin/destination pair keeps the first route of each group, so
            // several airport pairs between the same two cities become one entry.
            return routes.GroupBy(x => new { x.Origin, x.Destination })
                .Select(g => g.First())
                .ToList();
        }

        #endregion
    }
}
