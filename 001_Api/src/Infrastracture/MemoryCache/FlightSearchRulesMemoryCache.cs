/*
 * Caches the flight search rules under "FlightSearchRules", loaded by
 * GetFlightSearchRulesListQuery through MediatR. GetAll reads the entry. When the entry is
 * missing, or has expired after its five minutes, GetAll first calls Update, which opens a DI
 * scope, sends the query and stores the list.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Common;
using Application.DTOs.Api.VairableDefinitions.FlightSearchRules;
using Application.UseCases.Api.VairableDefinitions.FlightSearchRules.Queries;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class FlightSearchRulesMemoryCache : ISingleton, IFlightSearchRulesMemoryCache
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;

        private const string _memoryCacheObjectName = "FlightSearchRules";

        public FlightSearchRulesMemoryCache(IServiceScopeFactory scopeFactory, Microsoft.Extensions.Caching.Memory.IMemoryCache memoryCache)
        {
            _scopeFactory = scopeFactory;
            _memoryCache = memoryCache;
        }

        public async Task Update()
        {
            // Services for the query are resolved from this scope and disposed when the method
            // returns, after the list is stored.
            using var scope = _scopeFactory.CreateScope();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            // اطلاعات را خواندم از بانک و ذخیره کردم در کش
            List<FlightSearchRulesDTOModel> data = await mediator.Send(new GetFlightSearchRulesListQuery());
            _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(5)
            });
        }

        public async Task<List<FlightSearchRulesDTOModel>> GetAll()
        {
            // Update can also be called directly to refresh the rules before the five minutes run
            // out.
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            return (List<FlightSearchRulesDTOModel>)_memoryCache.Get(_memoryCacheObjectName);

        }
    }
}
