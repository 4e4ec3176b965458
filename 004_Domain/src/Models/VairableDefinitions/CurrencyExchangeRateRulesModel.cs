/*
 * An exchange-rate rule row that carries only its key, Id.
 */
namespace Domain.Models.VairableDefinitions;

public class CurrencyExchangeRateRulesModel
{
    public int Id { get; set; }
}
