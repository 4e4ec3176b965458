/*
 * Caches the API clients list under "Clients" for ten minutes and answers lookups from it. GetAll
 * reloads through Update on a miss, which sends GetAllClientsListQuery via MediatR in a fresh DI
 * scope. Find picks a client by id, and GetClientId checks API credentials against the cached
 * list.
 */
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Common;
using Application.DTOs.Api.Partners;
using Application.Exceptions.Api;
using Application.Extentions.Shared;
using Application.UseCases.Api.Identities.Clients.Queries;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Infrastracture.MemoryCache
{
    public class ClientsMemoryCache : IClientsMemoryCache, ISingleton
    {
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _memoryCache;
        private readonly IServiceScopeFactory _scopeFactory;

        private const string _memoryCacheObjectName = "Clients";

        public ClientsMemoryCache(IMemoryCache memoryCache, IServiceScopeFactory scopeFactory)
        {
            _memoryCache = memoryCache;
            _scopeFactory = scopeFactory;
        }

        public async Task<List<ClientsDTOModel>> GetAll()
        {
            if (_memoryCache.Get(_memoryCacheObjectName) == null)
            {
                await Update();
            }

            return (List<ClientsDTOModel>)_memoryCache.Get(_memoryCacheObjectName);
        }

        public async Task<ClientsDTOModel> Find(int clientId)
        {
            var clients = await GetAll();

            // SingleOrDefault returns null for an unknown id and throws if two cached clients
            // share that id.
            var client = clients.SingleOrDefault(c => c.Id == clientId);

            return client;
        }

        public async Task<int> GetClientId(string apiUsername, string password)
        {
            var clients = await GetAll();

            // The username must match exactly, case included. The password is MD5-hashed and
            // compared with APIPasswordHash, so the cached list holds hashes, not passwords.
            var client = clients.FirstOrDefault(c => c.APIUsername == apiUsername && c.APIPasswordHash == MD5Encryption.HashMD5(password));

            if (client == null)
            {
                // An unknown username and a wrong password raise the same exception, with an empty
                // message.
                throw new UnauthorizedException("");
            }

            return client.Id;
        }

        public async Task Update()
        {
            using (var scope = _scopeFactory.CreateScope())
            {
                var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();

                // اطلاعات را خواندم از بانک و ذخیره کردم در کش
                List<ClientsDTOModel> data = await mediator.Send(new GetAllClientsListQuery());
                // Changes to clients in the store show up here after at most ten minutes, unless
                // Update is called sooner.
                _memoryCache.Set(_memoryCacheObjectName, data, new MemoryCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(10)
                });
            }
        }

    }
}
