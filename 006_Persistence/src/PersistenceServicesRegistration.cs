/*
 * Registers the persistence layer in one extension call. It adds an ApplicationDbContext on
 * SQLite, using the connection string named Default, and maps every IRepository<T> to
 * Repository<T>.
 */
using Application.Contracts.Persistence.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Persistence.Repositories;

namespace Persistence;

public static class PersistenceServicesRegistration
{
    #region Configure Persistence Services

    public static IServiceCollection ConfigurePersistenceServices(this IServiceCollection services,
                                                                  IConfiguration          configuration)
    {
        services.AddDbContext<ApplicationDbContext>(options =>
            options.UseSqlite(configuration.GetConnectionString("Default")));
        // Together with the context's default scoped lifetime, this open generic mapping gives
        // every repository in one scope the same context.
        services.AddScoped(typeof(IRepository<>), typeof(Repository<>));

        return services;
    }

    #endregion
}
