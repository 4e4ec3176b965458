/*
 * Defines a parameterless query and its handler. The handler reads every airport as a flat record
 * of its own code, its city's code and its city id, and returns them all as one list.
 */
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Shared.VairableDefinitions;
using Domain.Models.VairableDefinitions;
using MediatR;

namespace Application.UseCases.Shared.Airports.Queries
{
    /// <summary>
    /// Every airport with its city's code and id, for the airports cache.
    /// </summary>
    public class GetAirportsForMemoryCacheQuery : IRequest<List<AirportsMemoryCacheDTOModel>>
    {
    }

    internal class GetAirportsForMemoryCacheQueryHandler : IRequestHandler<GetAirportsForMemoryCacheQuery, List<AirportsMemoryCacheDTOModel>>
    {
        #region Fields

        private readonly IRepository<AirportsModel> _airportsRepository;

        #endregion

        #region Constructors

        public GetAirportsForMemoryCacheQueryHandler(IRepository<AirportsModel> airportsRepository)
        {
            _airportsRepository = airportsRepository;
        }

        #endregion

        #region Methods

        public Task<List<AirportsMemoryCacheDTOModel>> Handle(GetAirportsForMemoryCacheQuery request, CancellationToken cancellationToken)
        {
            // EF Core turns c.City.Code into a join, so no Include is needed. CityId is read from
            // the airport row itself, not from the joined city.
            return _airportsRepository.ExecuteQuery(_airportsRepository.SelectAllAsQuerable().Select(c => new AirportsMemoryCacheDTOModel
            {
                AirportCode = c.Code,
                CityCode = c.City.Code,
                CityId = c.CityId
            }));
        }

        #endregion
    }
}
