/*
 * A client account that holds the API login fields, an access key, a credit amount and a currency
 * reference, plus the providers linked to it through ClientProviders.
 */
using Domain.Models.VairableDefinitions;

namespace Domain.Models.Partners;

public class ClientsModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string APIUsername { get; set; }
    public string APIPasswordHash { get; set; }
    public string APIAccessKey { get; set; }
    public decimal CreditAmount { get; set; }
    public int CurrencyId { get; set; }
    public CurrenciesModel Currency { get; set; }
    public List<ClientProvidersModel> ClientProviders { get; set; }
}
