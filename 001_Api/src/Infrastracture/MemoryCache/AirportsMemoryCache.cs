/*
 * Keeps the airport list in IMemoryCache under "Airports" for one day from each load. GetAll loads
 * it on demand through Update, which sends GetAirportsForMemoryCacheQuery via MediatR inside a
 * fresh DI scope. Find then searches the cached list by code.
 */
using Application.Contracts.Application.MemoryCache.Shared;
using Application.Contracts.Common;
using Application.DTOs.Shared.VairableDefinitions;
using Application.UseCases.Shared.Airports.Queries;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class AirportsMemoryCache : ISingleton, IAirportsMemoryCache
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;

        private const string _memoryCacheObjectName = "Airports";

        public AirportsMemoryCache(IMemoryCache memoryCache, IServiceScopeFactory scopeFactory)
        {
            _memoryCache = memoryCache;
            _scopeFactory = scopeFactory;
        }

        public async Task Update()
        {
            // A new scope for each load keeps the services resolved for the query short-lived,
            // since the class holds no scope of its own. They are disposed when the using block
            // ends.
            using (var scope = _scopeFactory.CreateScope())
            {
                var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

                // اطلاعات را خواندم از بانک و ذخیره کردم در کش
                List<AirportsMemoryCacheDTOModel> data = await mediator.Send(new GetAirportsForMemoryCacheQuery());
                _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(1)
                });
            }
        }

        public async Task<List<AirportsMemoryCacheDTOModel>> GetAll()
        {
            // A miss, either never loaded or expired, triggers a reload before the read. An empty
            // list still counts as a hit and stays until it expires.
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            return (List<AirportsMemoryCacheDTOModel>)_memoryCache.Get(_memoryCacheObjectName);
        }

        public async Task<AirportsMemoryCacheDTOModel> Find(string code)
        {
            var airports = await GetAll();

            // Matches case-insensitively against either the airport code or the city code and
            // returns the first hit or null. For example, "abc" finds an entry whose AirportCode
            // is "ABC". code must not be null.
            var data = airports.FirstOrDefault(c=> c.AirportCode.ToUpper()== code.ToUpper() || c.CityCode.ToUpper() == code.ToUpper());
            return data;
        }
    }
}
