/*
 * Answers the provider-type combo box request. It projects every provider type row into a
 * value/text pair and hands that query back to the same repository to run. It then wraps the
 * resulting list in a successful SysResult. The injected repository is the only state, and no
 * filtering, ordering or paging is applied.
 */
using Application.Contracts.Persistence.Shared;
using Application.Objects.Panel;
using Application.Resources.Panel;
using Application.UseCases.Panel.Partners.ProviderTypes.Queries;
using Domain.Models.ConstDefinitions;
using MediatR;

namespace Application.UseCases.Panel.Partners.ProviderTypes.Handlers.Queries
{
    internal class GetProviderTypesForComboBoxQueryHandler : IRequestHandler<GetProviderTypesForComboBoxQuery, SysResult<List<ComboBoxItems>>>
    {
        #region Fields

        private readonly IRepository<ProviderTypesModel> _ProviderTypesRepository;

        #endregion


        #region Constructors

        public GetProviderTypesForComboBoxQueryHandler(IRepository<ProviderTypesModel> ProviderTypesRepository)
        {
            _ProviderTypesRepository = ProviderTypesRepository;
        }

        #endregion


        #region Methods

        public async Task<SysResult<List<ComboBoxItems>>> Handle(GetProviderTypesForComboBoxQuery request, CancellationToken cancellationToken)
        {
            // The projection only builds the query here. Value is the numeric Id turned into text,
            // so callers get strings such as "3" rather than integers.
            var queryable = _ProviderTypesRepository.SelectAllAsQuerable().Select(
                c => new ComboBoxItems
                {
                    Value = c.Id.ToString(),
                    Text = c.Name
                });

            var value = await _ProviderTypesRepository.ExecuteQuery(queryable);


            // Success is reported whenever execution gets this far, including when the list is
            // empty.
            return new SysResult<List<ComboBoxItems>>()
            {
                IsSuccess = true,
                Message = SharedResources.InformationFetchedSuccessfully,
                Value = value
            };

        }

        #endregion
    }
}
