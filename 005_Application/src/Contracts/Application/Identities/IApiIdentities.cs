/*
 * Two contracts: one reads the calling client's Id, the other issues a token for a client with an
 * optional expiry.
 */
namespace Application.Contracts.Application.Identities.Api;

public interface ICurrentClientUserContext
{
    int GetClientId();
}

public interface IClientJwtTokenGenerator
{
    string Generate(int clientId, DateTime? expiresAt);
}
