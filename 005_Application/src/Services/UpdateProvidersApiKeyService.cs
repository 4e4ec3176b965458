/*
 * Refreshes stored API keys. It loads the matching active providers, logs each one in with its own
 * stored username and password, and writes the returned token into APIKey. Each provider is saved
 * as soon as its token arrives, so the ones already done stay saved if a later call throws.
 */
using Application.Contracts.Application.Services.Api;
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Api.Flights.Travelist;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.Flights.Travelist.Authentication.Login;
using Domain.Enums;
using Domain.Models.Partners;

namespace Application.Services.Api
{
    /// <summary>
    /// Signs in each active Travelist provider and keeps the token it gets as the provider's APIKey.
    /// </summary>
    public class UpdateProvidersApiKeyService : IUpdateProvidersApiKeyService, IScoped
    {
        #region Fields

        private readonly IRepository<ProvidersModel> _providersRepository;
        private readonly ITravelistAuthenticationRestClient _travelistAuthenticationRestClient;

        #endregion

        #region Constructors

        public UpdateProvidersApiKeyService(IRepository<ProvidersModel> providersRepository, ITravelistAuthenticationRestClient travelistAuthenticationRestClient)
        {
            _providersRepository = providersRepository;
            _travelistAuthenticationRestClient = travelistAuthenticationRestClient;
        }

        #endregion

        #region Methods

        public async Task ExecuteAsync(int? providerId)
        {
            // A null providerId refreshes every active provider of this type. A given id refreshes
            // at most that one, and an id that is inactive or of another type matches nothing and
            // does nothing. The whole list is loaded before the loop begins.
            var providers = await _providersRepository.ExecuteQuery(_providersRepository.SelectAllAsQuerable()
                .Where(c => c.IsActive && c.ProviderTypeId == (int)ProviderType.Travelist && (providerId == null || c.Id == providerId)));
            foreach (var provider in providers)
            {
                var response = await _travelistAuthenticationRestClient.SendRequest(provider, new TravelistLoginRequestDTOModel
                {
                    username = provider.Username,
                    password = provider.Password
                });
                // A failed login is skipped without error, and that provider keeps its old APIKey.
                if (response.IsSuccess)
                {
                    provider.APIKey = response.Response.data.token;
                    await _providersRepository.UpdateAsync(provider);
                }
            }
        }

        #endregion
    }
}
