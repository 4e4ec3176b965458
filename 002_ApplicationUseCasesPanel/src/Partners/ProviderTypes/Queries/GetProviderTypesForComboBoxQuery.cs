/*
 * A request message with no parameters that asks the mediator for provider types as combo box
 * items.
 */
using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.Partners.ProviderTypes.Queries
{
    public class GetProviderTypesForComboBoxQuery : IRequest<SysResult<List<ComboBoxItems>>>
    {
        #region Properties



        #endregion
    }


}
