/*
 * A request message carrying the id of the provider whose active-route connection details should
 * be looked up.
 */
using Application.DTOs.Panel.Partners;
using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Queries
{
    public class GetProviderInfoForActiveRoutesQuery : IRequest<ProviderInfoForActiveRoutesDTOModel>
    {
        #region Properties

        public int ProviderId { get; set; }

        #endregion
    }
}
