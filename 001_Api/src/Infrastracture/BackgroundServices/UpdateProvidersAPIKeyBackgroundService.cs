/*
 * Runs a loop for the lifetime of the host: on each pass it resolves IUpdateProvidersApiKeyService
 * from a fresh DI scope, runs it, and then reloads the clients memory cache. The first pass runs
 * right at startup, and later passes follow 20 minutes after the previous one finishes. Exceptions
 * are logged and the loop continues, so one failed pass does not stop later ones.
 */
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Contracts.Application.Services.Api;
using Microsoft.Extensions.Hosting;

namespace Api.Infrastracture.BackgroundServices;

public class UpdateProvidersAPIKeyBackgroundService : BackgroundService
{
    /// <summary>
    /// The root provider is kept so that each pass can create its own scope; a hosted service lives
    /// for the whole application.
    /// </summary>
    public IServiceProvider Services { get; }


    readonly ISystemBackgroundworkerExceptionLogger _systemBackgroundworkerExceptionLogger;
    readonly IClientsMemoryCache _clientsMemoryCache;

    public UpdateProvidersAPIKeyBackgroundService(
        IServiceProvider services,
        ISystemBackgroundworkerExceptionLogger systemBackgroundworkerExceptionLogger,
        IClientsMemoryCache clientsMemoryCache)
    {
        Services = services;
        _systemBackgroundworkerExceptionLogger = systemBackgroundworkerExceptionLogger;
        _clientsMemoryCache = clientsMemoryCache;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await DoWork(stoppingToken);
    }

    private async Task DoWork(CancellationToken cancellationToken)
    {
        // Interpreted as minutes by the Task.Delay below.
        var delayInterval = 20;
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                // Each pass gets a new scope, so scoped dependencies of the key service are
                // disposed after that pass.
                using (var scope = Services.CreateScope())
                {
                    var scopedProcessingService =
                        scope.ServiceProvider
                            .GetRequiredService<IUpdateProvidersApiKeyService>();

                    // The cache reload below runs only if this call completes; a throw here skips
                    // it and goes straight to logging.
                    await scopedProcessingService.ExecuteAsync(null);

                    await _clientsMemoryCache.Update();
                }
            }
            catch (Exception ex)
            {
                _systemBackgroundworkerExceptionLogger.Write(ex);
            }

            // The delay sits outside the try block, so cancellation during the wait throws and
            // ends the loop and ExecuteAsync.
            await Task.Delay(TimeSpan.FromMinutes(delayInterval), cancellationToken);
        }
    }

    public override async Task StopAsync(CancellationToken stoppingToken)
    {
        await base.StopAsync(stoppingToken);
    }
}
