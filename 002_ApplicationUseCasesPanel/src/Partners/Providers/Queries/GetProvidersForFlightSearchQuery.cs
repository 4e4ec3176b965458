/*
 * A request message with no parameters, answered with a SysResult wrapping a list of combo box
 * items.
 */
using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Queries
{
    public class GetProvidersForFlightSearchQuery : IRequest<SysResult<List<ComboBoxItems>>>
    {
        #region Properties



        #endregion
    }


}
