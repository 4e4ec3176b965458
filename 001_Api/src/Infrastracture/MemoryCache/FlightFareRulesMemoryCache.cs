/*
 * Holds the flight fare rules in IMemoryCache under "FlightFareRules" for five minutes per load.
 * GetAll triggers Update on a miss, which sends GetFlightFareRulesListQuery through a MediatR
 * instance taken from a fresh DI scope and stores the returned list.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Common;
using Application.DTOs.Api.VairableDefinitions.FlightFareRules;
using Application.UseCases.Api.VairableDefinitions.FlightFareRules.Queries;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class FlightFareRulesMemoryCache : ISingleton, IFlightFareRulesMemoryCache
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;

        /// <summary>
        /// Any other class using this same IMemoryCache with this key would overwrite this list, or
        /// have its own list overwritten.
        /// </summary>
        private const string _memoryCacheObjectName = "FlightFareRules";

        public FlightFareRulesMemoryCache(IServiceScopeFactory scopeFactory, IMemoryCache memoryCache)
        {
            _scopeFactory = scopeFactory;
            _memoryCache= memoryCache;
        }

        public async Task Update()
        {
            using var scope = _scopeFactory.CreateScope();
            var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

            // اطلاعات را خواندم از بانک و ذخیره کردم در کش
            List<FlightFareRulesDTOModel> data = await mediator.Send(new GetFlightFareRulesListQuery());
            _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(5)
            });
        }

        public async Task<List<FlightFareRulesDTOModel>> GetAll()
        {
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            // The cast assumes the entry was stored by Update as a List of
            // FlightFareRulesDTOModel.
            return (List<FlightFareRulesDTOModel>)_memoryCache.Get(_memoryCacheObjectName);
        }
    }
}
