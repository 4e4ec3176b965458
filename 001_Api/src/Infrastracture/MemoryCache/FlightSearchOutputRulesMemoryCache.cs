/*
 * Caches the flight search output rules under "FlightSearchOutputRules" for five minutes at a
 * time. GetAll loads them on demand by calling Update. Update resolves IMediator from a new DI
 * scope, sends GetFlightSearchOutputRulesListQuery and stores the list with an absolute expiry.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Common;
using Application.DTOs.Api.VairableDefinitions.FlightSearchOutputRules;
using Application.UseCases.Api.VairableDefinitions.FlightSearchOutputRules.Queries;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class FlightSearchOutputRulesMemoryCache : ISingleton, IFlightSearchOutputRulesMemoryCache
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;

        private const string _memoryCacheObjectName = "FlightSearchOutputRules";

        public FlightSearchOutputRulesMemoryCache(IServiceScopeFactory scopeFactory, Microsoft.Extensions.Caching.Memory.IMemoryCache memoryCache)
        {
            _scopeFactory = scopeFactory;
            _memoryCache = memoryCache;
        }

        public async Task Update()
        {
            using var scope = _scopeFactory.CreateScope();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            List<FlightSearchOutputRulesDTOModel> data = await mediator.Send(new GetFlightSearchOutputRulesListQuery());
            // Absolute expiry drops the list five minutes after this Set, however often it is
            // read. The next GetAll then reloads it.
            _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(5)
            });
        }

        public async Task<List<FlightSearchOutputRulesDTOModel>> GetAll()
        {
            // An empty list counts as cached, so no reload happens until the entry expires.
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            return (List<FlightSearchOutputRulesDTOModel>)_memoryCache.Get(_memoryCacheObjectName);

        }
    }
}
