using Api.Infrastracture.Identities;
using Application;
using Application.Objects.Shared;
using Application.UseCases.Panel.System.Dashboard.Queries;
using Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Persistence;

namespace Panel;

/// <summary>
/// What the admin panel's start does with this library: its use cases through MediatR, the API's
/// CurrentUserContext and memory caches, the infrastructure clients and the database.
/// </summary>
public static class PanelServices
{
    public static ServiceProvider Build(IConfiguration configuration)
    {
        var services = new ServiceCollection();
        services.AddSingleton(configuration);
        services.Configure<AppConfig>(configuration.GetSection("AppConfig"));
        services.ConfigureApplicationServices(typeof(GetDashboardQuery).Assembly, typeof(CurrentUserContext).Assembly, typeof(InfrastructureServicesRegistration).Assembly);
        services.ConfigureInfrastructureServices(configuration);
        services.ConfigurePersistenceServices(configuration);
        services.AddMemoryCache();
        services.AddHttpContextAccessor();
        return services.BuildServiceProvider();
    }
}
