/*
 * Loads one provider together with its provider type and flattens it into the connection and sync
 * details used to fetch active routes. A missing provider is not treated as an error. It produces
 * a DTO with the requested id, false flags, empty URL and credentials, and a null provider type.
 */
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Panel.Partners;
using Application.UseCases.Panel.Partners.Providers.Queries;
using Domain.Enums;
using Domain.Models.Partners;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Handlers.Queries
{
    public class GetProviderInfoForActiveRoutesQueryHandler : IRequestHandler<GetProviderInfoForActiveRoutesQuery, ProviderInfoForActiveRoutesDTOModel>
    {
        #region Fields

        private readonly IRepository<ProvidersModel> _providersRepository;

        #endregion

        #region Constructors

        public GetProviderInfoForActiveRoutesQueryHandler(IRepository<ProvidersModel> providersRepository)
        {
            _providersRepository = providersRepository;
        }

        #endregion

        #region Methods

        public async Task<ProviderInfoForActiveRoutesDTOModel> Handle(GetProviderInfoForActiveRoutesQuery request, CancellationToken cancellationToken)
        {
            // The include loads the related provider type, which the sync check below reads
            // through provider.ProviderType.
            var provider = await _providersRepository.SingleOrDefaultAsync(
                        where: c => c.Id == request.ProviderId,
                        include: c => c.ProviderType
                        );

            // Sync counts as active only when both the provider flag and its type's support flag
            // are true. ProviderId is echoed from the request even when no row matched.
            // ProviderTypeId is cast straight to the ProviderType enum.
            return new ProviderInfoForActiveRoutesDTOModel
            {
                ProviderId = request.ProviderId,
                HasActiveRouteSync = provider != null && (provider.HasActiveRouteSync && provider.ProviderType.IsSupportActiveRouteSync),
                IsActive = provider != null && provider.IsActive,
                Url = provider == null ? string.Empty : provider.URL,
                Username = provider == null ? string.Empty : provider.Username,
                Password = provider == null ? string.Empty : provider.Password,
                ProviderType = provider == null ? null : (ProviderType)provider.ProviderTypeId
            };
        }

        #endregion
    }
}
