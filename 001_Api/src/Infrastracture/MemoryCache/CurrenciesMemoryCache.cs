/*
 * Caches the currency list under "Currencies" for ten minutes and looks up single currencies in
 * it. GetAll loads through Update when the entry is missing, which sends GetCurrenciesListQuery
 * via MediatR inside a short-lived DI scope. Both Find overloads search the result of GetAll.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Common;
using Application.DTOs.Api.VairableDefinitions;
using Application.UseCases.Api.VairableDefinitions.Currencies.Queries;
using Domain.Enums;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class CurrenciesMemoryCache : ISingleton, ICurrenciesMemoryCache
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;

        private const string _memoryCacheObjectName = "Currencies";

        public CurrenciesMemoryCache(IMemoryCache memoryCache, IServiceScopeFactory scopeFactory)
        {
            _memoryCache = memoryCache;
            _scopeFactory = scopeFactory;
        }

        public async Task Update()
        {
            using var scope = _scopeFactory.CreateScope();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            // اطلاعات را خواندم از بانک و ذخیره کردم در کش
            List<CurrenciesDTOModel> data = await mediator.Send(new GetCurrenciesListQuery());
            _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10)
            });
        }

        public async Task<List<CurrenciesDTOModel>> GetAll()
        {
            // Missing or expired entries are reloaded before the read.
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            return (List<CurrenciesDTOModel>)_memoryCache.Get(_memoryCacheObjectName);
        }

        public async Task<CurrenciesDTOModel> Find(CurrencyType currencyType)
        {
            var currency = await GetAll();

            // Relies on each CurrencyType value equalling the Id of its currency row: the enum is
            // cast to int and compared with Id. Returns null if none matches and throws if two
            // match.
            var result = currency.SingleOrDefault(c => c.Id == (int)currencyType);

            return result;
        }

        public async Task<CurrenciesDTOModel> Find(string currencyCode)
        {
            var currency = await GetAll();

            // The code comparison is exact and case-sensitive, unlike the airport lookup; a
            // duplicate code throws.
            var result = currency.SingleOrDefault(c => c.Code == currencyCode);

            return result;
        }
    }
}
