using System.Reflection;
using Application.Contracts.Common;
using Microsoft.Extensions.DependencyInjection;

namespace Application;

public static class ApplicationServicesRegistration
{
    #region Configure Application Services

    /// <summary>
    /// MediatR over this assembly and the given ones, and one scan of the same assemblies that registers
    /// each ISingleton or IScoped class for every interface it implements.
    /// </summary>
    public static IServiceCollection ConfigureApplicationServices(this IServiceCollection services,
                                                                  params Assembly[]       assemblies)
    {
        var scanned = assemblies.Prepend(typeof(ApplicationServicesRegistration).Assembly).Distinct().ToArray();
        services.AddMediatR(c => c.RegisterServicesFromAssemblies(scanned));

        foreach (var type in scanned.SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract))
        {
            var lifetime = typeof(ISingleton).IsAssignableFrom(type) ? ServiceLifetime.Singleton
                         : typeof(IScoped).IsAssignableFrom(type) ? ServiceLifetime.Scoped
                         : (ServiceLifetime?)null;
            if (lifetime == null)
            {
                continue;
            }

            foreach (var contract in type.GetInterfaces().Where(i => i != typeof(ISingleton) && i != typeof(IScoped)))
            {
                services.Add(new ServiceDescriptor(contract, type, lifetime.Value));
            }
        }

        return services;
    }

    #endregion
}
