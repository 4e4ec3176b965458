/*
 * Lists airlines for the panel. It starts from all airline rows and narrows them by optional
 * status, country and search text. It then orders them by id and projects each row to a DTO
 * holding its country name and a localized active or inactive label. The projection goes back
 * inside the SysResult as a deferred query, so the database runs it only when the value is
 * enumerated, by which point the repository's context must still be alive.
 */
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Panel.VairableDefinitions;
using Application.Objects.Panel;
using Application.Resources.Panel;
using Application.UseCases.Panel.VairableDefinitions.Airlines.Queries;
using Domain.Models.VairableDefinitions;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Application.UseCases.Panel.VairableDefinitions.Airlines.Handlers.Queries
{
    internal class GetAirlinesListQueryHandler : IRequestHandler<GetAirlinesListQuery, SysResult>
    {
        private readonly IRepository<AirlinesModel> _airlinesRepository;
        public GetAirlinesListQueryHandler(IRepository<AirlinesModel> airlinesRepository)
        {
            _airlinesRepository = airlinesRepository;
        }

        public async Task<SysResult> Handle(GetAirlinesListQuery request, CancellationToken cancellationToken)
        {

            //Get queryable
            var queryable = _airlinesRepository.SelectAllAsQuerable();

            //Apply filters
            if (request.airlinesRequestFilters.Status != -1)
            {
                // A Status of -1 means no filter. Any other value goes through Convert.ToBoolean,
                // so 0 selects inactive airlines and any nonzero value selects active ones.
                queryable = queryable.Where(c => c.IsActive == Convert.ToBoolean(request.airlinesRequestFilters.Status));
            }
            if (request.airlinesRequestFilters.CountryId != -1)
            {
                // A CountryId of -1 likewise disables the country filter.
                queryable = queryable.Where(c => c.CountryId == request.airlinesRequestFilters.CountryId);
            }
            if (!string.IsNullOrWhiteSpace(request.airlinesRequestFilters.SearchValue))
            {
                // A row matches when the text occurs in either the code or the name. Whether case
                // matters is decided by the database collation.
                queryable = queryable.Where(c => c.Code.Contains(request.airlinesRequestFilters.SearchValue) || c.Name.Contains(request.airlinesRequestFilters.SearchValue));
            }

            //Project to DTO
            var items = queryable.OrderBy(c => c.Id).Select(c => new AirlinesDTOModel
            {
                Id = c.Id,
                ID = c.Id,
                CallSign = c.Callsign,
                IATA = c.IATA,
                ICAO = c.ICAO,
                IsActiveName = c.IsActive ? SharedResources.Active : SharedResources.Deactive,
                Code = c.Code,
                Name = c.Name,
                Country = c.Country.Name
            });


            //Return result
            return new SysResult()
            {
                IsSuccess = true,
                Message = SharedResources.InformationFetchedSuccessfully,
                Value = items
            };

        }
    }
}
