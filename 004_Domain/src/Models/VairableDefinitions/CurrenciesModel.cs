/*
 * A currency with its code and symbol; clients refer to it through CurrencyId.
 */
namespace Domain.Models.VairableDefinitions;

public class CurrenciesModel
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Symbol { get; set; }
}
