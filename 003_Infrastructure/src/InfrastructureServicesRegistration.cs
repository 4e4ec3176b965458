/*
 * Registers one named HttpClient whose primary handler decompresses GZip and Deflate responses,
 * and returns the same collection so calls can be chained.
 */
using System.Net;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Infrastructure;

public static class InfrastructureServicesRegistration
{
    #region Configure Infrastructure Services

    public static IServiceCollection ConfigureInfrastructureServices(this IServiceCollection services,
                                                                     IConfiguration          configuration)
    {
        // Consumers must ask IHttpClientFactory for exactly "withDecompression" to get this
        // handler. Any other name gives a client without it.
        services.AddHttpClient("withDecompression")
                .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler
                {
                    AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
                });

        return services;
    }

    #endregion
}
