/*
 * A currency code with its symbol, plus identifier-only shapes for the currency exchange rate,
 * fare, search output and search rules.
 */
namespace Application.DTOs.Api.VairableDefinitions
{
    public class CurrenciesDTOModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Symbol { get; set; }
    }
}

namespace Application.DTOs.Api.VairableDefinitions.CurrencyExchangeRateRules
{
    public class CurrencyExchangeRateRulesDTOModel
    {
        public int Id { get; set; }
    }
}

namespace Application.DTOs.Api.VairableDefinitions.FlightFareRules
{
    public class FlightFareRulesDTOModel
    {
        public int Id { get; set; }
    }
}

namespace Application.DTOs.Api.VairableDefinitions.FlightSearchOutputRules
{
    public class FlightSearchOutputRulesDTOModel
    {
        public int Id { get; set; }
    }
}

namespace Application.DTOs.Api.VairableDefinitions.FlightSearchRules
{
    public class FlightSearchRulesDTOModel
    {
        public int Id { get; set; }
    }
}
