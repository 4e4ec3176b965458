/*
 * Declares five empty MediatR request types, one for currencies and one for each of four rule
 * lists. None has a property to filter or page by, so sending one always asks for every row of its
 * table. All five are answered by VairableDefinitionsQueriesHandler.
 */
using Application.DTOs.Api.VairableDefinitions;
using Application.DTOs.Api.VairableDefinitions.CurrencyExchangeRateRules;
using Application.DTOs.Api.VairableDefinitions.FlightFareRules;
using Application.DTOs.Api.VairableDefinitions.FlightSearchOutputRules;
using Application.DTOs.Api.VairableDefinitions.FlightSearchRules;
using MediatR;

namespace Application.UseCases.Api.VairableDefinitions.Currencies.Queries
{
    public class GetCurrenciesListQuery : IRequest<List<CurrenciesDTOModel>>
    {
    }
}

namespace Application.UseCases.Api.VairableDefinitions.CurrencyExchangeRateRules.Queries
{
    public class GetCurrencyExchangeRateRulesListQuery : IRequest<List<CurrencyExchangeRateRulesDTOModel>>
    {
    }
}

namespace Application.UseCases.Api.VairableDefinitions.FlightFareRules.Queries
{
    public class GetFlightFareRulesListQuery : IRequest<List<FlightFareRulesDTOModel>>
    {
    }
}

namespace Application.UseCases.Api.VairableDefinitions.FlightSearchOutputRules.Queries
{
    public class GetFlightSearchOutputRulesListQuery : IRequest<List<FlightSearchOutputRulesDTOModel>>
    {
    }
}

namespace Application.UseCases.Api.VairableDefinitions.FlightSearchRules.Queries
{
    public class GetFlightSearchRulesListQuery : IRequest<List<FlightSearchRulesDTOModel>>
    {
    }
}
