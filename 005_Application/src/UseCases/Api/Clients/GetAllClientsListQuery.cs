/*
 * Defines a parameterless MediatR query and its handler. The handler projects every client row
 * into a ClientsDTOModel, together with its provider links and their Provider entities, and loads
 * the whole list in one call. The result includes APIUsername, APIPasswordHash and APIAccessKey.
 */
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.Partners;
using Domain.Models.Partners;
using MediatR;

namespace Application.UseCases.Api.Identities.Clients.Queries
{
    /// <summary>
    /// Every client, each with its client providers and their providers, for the clients cache.
    /// </summary>
    public class GetAllClientsListQuery : IRequest<List<ClientsDTOModel>>
    {
    }

    internal class GetAllClientsListQueryHandler : IRequestHandler<GetAllClientsListQuery, List<ClientsDTOModel>>
    {
        #region Fields

        private readonly IRepository<ClientsModel> _clientsRepository;

        #endregion

        #region Constructors

        public GetAllClientsListQueryHandler(IRepository<ClientsModel> clientsRepository)
        {
            _clientsRepository = clientsRepository;
        }

        #endregion

        #region Methods

        public Task<List<ClientsDTOModel>> Handle(GetAllClientsListQuery request, CancellationToken cancellationToken)
        {
            // The projection stays an IQueryable until ExecuteQuery. EF Core turns the nested
            // Select into SQL and loads each link's Provider without an Include. A client with no
            // links gets an empty ClientProviders list.
            var queryable = _clientsRepository.SelectAllAsQuerable().Select(c => new ClientsDTOModel
            {
                Id = c.Id,
                Name = c.Name,
                APIUsername = c.APIUsername,
                APIPasswordHash = c.APIPasswordHash,
                APIAccessKey = c.APIAccessKey,
                ClientProviders = c.ClientProviders.Select(p => new ClientProvidersDTOModel
                {
                    Id = p.Id,
                    ClientId = p.ClientId,
                    ProviderId = p.ProviderId,
                    Provider = p.Provider
                }).ToList()
            });

            return _clientsRepository.ExecuteQuery(queryable);
        }

        #endregion
    }
}
