using Domain.Models.Partners;
using MediatR;

namespace Application.UseCases.Panel.Partners.Clients.Queries
{
    /// <summary>
    /// The client, with its currency, that a panel user belongs to; a user of no client (an admin) gets a
    /// client with Id 0.
    /// </summary>
    public class GetClientByUserQuery : IRequest<ClientsModel>
    {
        #region Properties

        public int UserId { get; set; }

        #endregion
    }
}
