/*
 * A request message carrying the Id of a single provider, answered with a SysResult that wraps a
 * ProvidersDTOModel.
 */
using Application.DTOs.Panel.Partners;
using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Queries
{
    public class GetProvidersQuery : IRequest<SysResult<ProvidersDTOModel>>
    {
        #region Properties

        public int Id { get; set; }

        #endregion
    }
}
