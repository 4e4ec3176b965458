/*
 * In-memory airport list: Update refreshes it, GetAll returns all of it and Find looks one airport
 * up by code.
 */
using Application.DTOs.Shared.VairableDefinitions;

namespace Application.Contracts.Application.MemoryCache.Shared;

public interface IAirportsMemoryCache
{
    Task Update();
    Task<List<AirportsMemoryCacheDTOModel>> GetAll();
    Task<AirportsMemoryCacheDTOModel> Find(string code);
}
