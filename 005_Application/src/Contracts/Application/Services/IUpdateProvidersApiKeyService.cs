namespace Application.Contracts.Application.Services.Api;

public interface IUpdateProvidersApiKeyService
{
    /// <summary>
    /// Signs in the given provider, or every active provider that signs in for its key when null.
    /// </summary>
    Task ExecuteAsync(int? providerId);
}
