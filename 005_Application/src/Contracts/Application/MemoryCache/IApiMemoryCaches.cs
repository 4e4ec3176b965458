/*
 * In-memory copies of clients, currencies and four rule sets. Each offers Update to reload the
 * copy and GetAll to read it, and clients and currencies also offer single lookups.
 */
using Application.DTOs.Api.Partners;
using Application.DTOs.Api.VairableDefinitions;
using Application.DTOs.Api.VairableDefinitions.CurrencyExchangeRateRules;
using Application.DTOs.Api.VairableDefinitions.FlightFareRules;
using Application.DTOs.Api.VairableDefinitions.FlightSearchOutputRules;
using Application.DTOs.Api.VairableDefinitions.FlightSearchRules;
using Domain.Enums;

namespace Application.Contracts.Application.MemoryCache.Api;

public interface IClientsMemoryCache
{
    Task<List<ClientsDTOModel>> GetAll();
    Task<ClientsDTOModel> Find(int clientId);
    /// <summary>
    /// Resolves API credentials to a client Id, giving callers a single step from a username and
    /// password to the client.
    /// </summary>
    Task<int> GetClientId(string apiUsername, string password);
    Task Update();
}

public interface ICurrenciesMemoryCache
{
    Task Update();
    Task<List<CurrenciesDTOModel>> GetAll();
    /// <summary>
    /// Currencies can be found either by the CurrencyType value or by the code string through the
    /// overload that follows.
    /// </summary>
    Task<CurrenciesDTOModel> Find(CurrencyType currencyType);
    Task<CurrenciesDTOModel> Find(string currencyCode);
}

public interface ICurrencyExchangeRateRulesMemoryCache
{
    Task Update();
    Task<List<CurrencyExchangeRateRulesDTOModel>> GetAll();
}

public interface IFlightFareRulesMemoryCache
{
    Task Update();
    Task<List<FlightFareRulesDTOModel>> GetAll();
}

public interface IFlightSearchOutputRulesMemoryCache
{
    Task Update();
    Task<List<FlightSearchOutputRulesDTOModel>> GetAll();
}

public interface IFlightSearchRulesMemoryCache
{
    Task Update();
    Task<List<FlightSearchRulesDTOModel>> GetAll();
}
