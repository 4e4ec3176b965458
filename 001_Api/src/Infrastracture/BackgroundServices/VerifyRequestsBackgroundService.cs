/*
 * Polls IVerifyRequestsService on an eight-second cycle for the lifetime of the host, resolving it
 * from a fresh DI scope on each pass. Exceptions from a pass are logged and polling continues. The
 * loop ends when the stopping token is cancelled.
 */
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Application.Services.Api.SystemServices;
using Microsoft.Extensions.Hosting;

namespace Api.Infrastracture.BackgroundServices;

public class VerifyRequestsBackgroundService : BackgroundService
{
    public IServiceProvider Services { get; }


    readonly ISystemBackgroundworkerExceptionLogger _systemBackgroundworkerExceptionLogger;

    public VerifyRequestsBackgroundService(
        IServiceProvider services,
        ISystemBackgroundworkerExceptionLogger systemBackgroundworkerExceptionLogger
        )
    {
        Services = services;
        _systemBackgroundworkerExceptionLogger = systemBackgroundworkerExceptionLogger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // A new scope per pass keeps scoped dependencies from outliving a single Handle
                // call.
                using (var scope = Services.CreateScope())
                {
                    var scopedProcessingService =
                        scope.ServiceProvider
                            .GetRequiredService<IVerifyRequestsService>();
                    await scopedProcessingService.Handle();
                }
            }
            catch (Exception ex)
            {
                _systemBackgroundworkerExceptionLogger.Write(ex);
            }

            // The wait starts after Handle finishes, so passes begin eight seconds plus the
            // handling time apart; cancellation makes the delay throw and ends the loop.
            await Task.Delay(TimeSpan.FromSeconds(8), stoppingToken);
        }
    }

    public override async Task StopAsync(CancellationToken stoppingToken)
    {
        await base.StopAsync(stoppingToken);
    }
}
