/*
 * A request for providers as grouped combo box items, carrying the IsExcludeMultiCurrencyProvider
 * flag for its handler.
 */
using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Queries
{
    public class GetProvidersForComboBoxQuery : IRequest<SysResult<List<ComboBoxItemGroups>>>
    {
        #region Properties

        public bool IsExcludeMultiCurrencyProvider { get; set; }

        #endregion
    }


}
