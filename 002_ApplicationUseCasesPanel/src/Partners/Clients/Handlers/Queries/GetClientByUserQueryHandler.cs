/*
 * Loads a user together with its client and the client's currency, and returns that client.
 */
using Application.Contracts.Persistence.Shared;
using Application.UseCases.Panel.Partners.Clients.Queries;
using Domain.Models.Partners;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Application.UseCases.Panel.Partners.Clients.Handlers.Queries
{
    internal class GetClientByUserQueryHandler : IRequestHandler<GetClientByUserQuery, ClientsModel>
    {
        #region Fields

        private readonly IRepository<UsersModel> _usersRepository;

        #endregion

        #region Constructors

        public GetClientByUserQueryHandler(IRepository<UsersModel> usersRepository)
        {
            _usersRepository = usersRepository;
        }

        #endregion

        #region Methods

        public async Task<ClientsModel> Handle(GetClientByUserQuery request, CancellationToken cancellationToken)
        {
            // SingleOrDefaultAsync throws if more than one user matches the Id.
            var user = await _usersRepository.SelectAllAsQuerable().Include(c => c.Client).ThenInclude(c => c.Currency)
                                             .SingleOrDefaultAsync(c => c.Id == request.UserId, cancellationToken);
            // A missing user and a user without a client both yield a new empty ClientsModel with
            // Id 0, never null, so callers have to test the Id.
            return user?.Client ?? new ClientsModel();
        }

        #endregion
    }
}
