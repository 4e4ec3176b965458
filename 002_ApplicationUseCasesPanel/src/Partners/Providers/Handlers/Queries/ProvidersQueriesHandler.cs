/*
 * Answers four panel queries about providers from one repository: a grouped combo list, a flat
 * list of active providers, the full list and a single provider. The last two share Project, which
 * maps to ProvidersDTOModel inside the query and leaves out Password and APIKey. The successful
 * replies share Success for their flag and message.
 */
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Panel.Partners;
using Application.Objects.Panel;
using Application.Resources.Panel;
using Application.UseCases.Panel.Partners.Providers.Queries;
using Domain.Models.Partners;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Handlers.Queries
{
    internal class ProvidersQueriesHandler : IRequestHandler<GetProvidersForComboBoxQuery, SysResult<List<ComboBoxItemGroups>>>,
                                             IRequestHandler<GetProvidersForFlightSearchQuery, SysResult<List<ComboBoxItems>>>,
                                             IRequestHandler<GetProvidersListQuery, SysResult>,
                                             IRequestHandler<GetProvidersQuery, SysResult<ProvidersDTOModel>>
    {
        #region Fields

        private readonly IRepository<ProvidersModel> _providersRepository;

        #endregion

        #region Constructors

        public ProvidersQueriesHandler(IRepository<ProvidersModel> providersRepository)
        {
            _providersRepository = providersRepository;
        }

        #endregion

        #region Methods

        /// <summary>
        /// One group for each provider type, holding its providers.
        /// </summary>
        public async Task<SysResult<List<ComboBoxItemGroups>>> Handle(GetProvidersForComboBoxQuery request, CancellationToken cancellationToken)
        {
            // ProviderType is included because the grouping below runs in memory on
            // ProviderType.Name, after the query has executed.
            var queryable = _providersRepository.SelectAllAsQuerable(c => c.ProviderType);
            if (request.IsExcludeMultiCurrencyProvider)
            {
                queryable = queryable.Where(c => !c.IsMultiCurrency);
            }

            // Sorting by type and then by Id fixes the output order, because in-memory grouping
            // keeps keys in first-seen order and items in their original order. For example,
            // providers 1 (type 2), 2 (type 1) and 3 (type 1) give a type 1 group holding 2 and 3,
            // followed by a type 2 group holding 1.
            var providers = await _providersRepository.ExecuteQuery(queryable.OrderBy(c => c.ProviderTypeId).ThenBy(c => c.Id));
            // Groups are keyed by type name, so two types that share a name merge into one group.
            return Success(providers.GroupBy(c => c.ProviderType.Name).Select(g => new ComboBoxItemGroups
            {
                Text = g.Key,
                Items = g.Select(c => new ComboBoxItems { Value = c.Id.ToString(), Text = c.Name }).ToList()
            }).ToList());
        }

        /// <summary>
        /// The active providers.
        /// </summary>
        public async Task<SysResult<List<ComboBoxItems>>> Handle(GetProvidersForFlightSearchQuery request, CancellationToken cancellationToken)
        {
            // The projection runs in the database and no order is set, so items come back in
            // whatever order the database returns them.
            return Success(await _providersRepository.ExecuteQuery(_providersRepository.SelectAllAsQuerable()
                .Where(c => c.IsActive).Select(c => new ComboBoxItems { Value = c.Id.ToString(), Text = c.Name })));
        }

        public async Task<SysResult> Handle(GetProvidersListQuery request, CancellationToken cancellationToken)
        {
            return new SysResult
            {
                IsSuccess = true,
                Message = SharedResources.InformationFetchedSuccessfully,
                Value = await _providersRepository.ExecuteQuery(Project(_providersRepository.SelectAllAsQuerable()))
            };
        }

        public async Task<SysResult<ProvidersDTOModel>> Handle(GetProvidersQuery request, CancellationToken cancellationToken)
        {
            // The list is materialised before SingleOrDefault runs, and SingleOrDefault returns
            // null for an unknown Id.
            var value = (await _providersRepository.ExecuteQuery(Project(_providersRepository.SelectAllAsQuerable().Where(c => c.Id == request.Id)))).SingleOrDefault();
            // An unknown Id gives IsSuccess false, a null Value and a fixed English message in
            // place of the shared resource text.
            return new SysResult<ProvidersDTOModel> { IsSuccess = value != null, Message = value == null ? "Provider not found" : SharedResources.InformationFetchedSuccessfully, Value = value };
        }

        private static IQueryable<ProvidersDTOModel> Project(IQueryable<ProvidersModel> queryable)
        {
            // ProviderType.Name is read inside the projection, so the type name is fetched without
            // passing an include.
            return queryable.OrderBy(c => c.Id).Select(c => new ProvidersDTOModel
            {
                Id = c.Id,
                Name = c.Name,
                ProviderTypeId = c.ProviderTypeId,
                ProviderTypeName = c.ProviderType.Name,
                URL = c.URL,
                Username = c.Username,
                IsActive = c.IsActive,
                HasActiveRouteSync = c.HasActiveRouteSync,
                IsMultiCurrency = c.IsMultiCurrency
            });
        }

        private static SysResult<T> Success<T>(T value)
        {
            return new SysResult<T> { IsSuccess = true, Message = SharedResources.InformationFetchedSuccessfully, Value = value };
        }

        #endregion
    }
}
