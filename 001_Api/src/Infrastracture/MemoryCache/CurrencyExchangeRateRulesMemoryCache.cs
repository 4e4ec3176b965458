/*
 * Caches the currency exchange rate rules under "CurrencyExchangeRateRules". GetAll reloads them
 * from GetCurrencyExchangeRateRulesListQuery via MediatR whenever it finds the entry missing. Each
 * load lives five minutes from the moment it is stored, so rule edits reach readers within that
 * span unless Update is called directly.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Common;
using Application.DTOs.Api.VairableDefinitions.CurrencyExchangeRateRules;
using Application.UseCases.Api.VairableDefinitions.CurrencyExchangeRateRules.Queries;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class CurrencyExchangeRateRulesMemoryCache : ISingleton, ICurrencyExchangeRateRulesMemoryCache
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;

        private const string _memoryCacheObjectName = "CurrencyExchangeRateRules";

        public CurrencyExchangeRateRulesMemoryCache(IMemoryCache memoryCache, IServiceScopeFactory scopeFactory)
        {
            _memoryCache = memoryCache;
            _scopeFactory = scopeFactory;
        }

        public async Task Update()
        {
            // The using var scope lasts to the end of the method, past the cache write, so
            // services resolved for the query are disposed once the list is stored.
            using var scope = _scopeFactory.CreateScope();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            // اطلاعات را خواندم از بانک و ذخیره کردم در کش
            List<CurrencyExchangeRateRulesDTOModel> data = await mediator.Send(new GetCurrencyExchangeRateRulesListQuery());
            _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(5)
            });
        }

        public async Task<List<CurrencyExchangeRateRulesDTOModel>> GetAll()
        {
            // A miss covers both the first call and an expired entry. The second Get returns what
            // Update just stored.
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            return (List<CurrencyExchangeRateRulesDTOModel>)_memoryCache.Get(_memoryCacheObjectName);
        }
    }
}
