/*
 * Panel-side outbound calls. One only reports success as a bool, and the other sends an
 * active-routes request to a given provider base URL and returns the typed reply.
 */
using Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Request;
using Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Response;
using Application.Objects.Shared;

namespace Application.Contracts.Infrastructure.Panel
{
    public interface IUpdateClientParametersRestClient
    {
        Task<bool> SendRequestToServer();
    }
}

namespace Application.Contracts.Infrastructure.Panel.ActiveRoutes
{
    public interface ISepehrActiveRoutesRestClient
    {
        Task<ApiResponse<SepehrActiveRouteResponseDTOModel>> SendRequest(string providerBaseUrl, SepehrActiveRouteRequestDTOModel request);
    }
}
