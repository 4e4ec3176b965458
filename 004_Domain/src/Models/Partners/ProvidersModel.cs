/*
 * A supplier endpoint with its URL, login details and API key, plus active, route-sync and
 * multi-currency flags. The panel queries filter on those flags and never project Password or
 * APIKey.
 */
using Domain.Models.ConstDefinitions;

namespace Domain.Models.Partners;

public class ProvidersModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int ProviderTypeId { get; set; }
    public ProviderTypesModel ProviderType { get; set; }
    public string URL { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string APIKey { get; set; }
    public bool IsActive { get; set; }
    public bool HasActiveRouteSync { get; set; }
    public bool IsMultiCurrency { get; set; }
}
