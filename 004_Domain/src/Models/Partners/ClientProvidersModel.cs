/*
 * Join row that links a client to a provider, with the provider reachable through Provider.
 */
namespace Domain.Models.Partners;

public class ClientProvidersModel
{
    public int Id { get; set; }
    public int ClientId { get; set; }
    public int ProviderId { get; set; }
    public ProvidersModel Provider { get; set; }
}
