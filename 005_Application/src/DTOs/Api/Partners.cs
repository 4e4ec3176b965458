/*
 * A client with its API login data and the providers it may use; each link holds both the provider
 * id and the provider record, whose type and active flag the flight services read.
 */
using Domain.Models.Partners;

namespace Application.DTOs.Api.Partners;

public class ClientsDTOModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string APIUsername { get; set; }
    public string APIPasswordHash { get; set; }
    public string APIAccessKey { get; set; }
    public List<ClientProvidersDTOModel> ClientProviders { get; set; }
}

public class ClientProvidersDTOModel
{
    public int Id { get; set; }
    public int ClientId { get; set; }
    public int ProviderId { get; set; }
    public ProvidersModel Provider { get; set; }
}
