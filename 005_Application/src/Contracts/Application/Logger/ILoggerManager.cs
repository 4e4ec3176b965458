/*
 * Logging facade with string, exception and object overloads for each level. The providers'
 * loggers pass anonymous objects, so they always land on the generic class-constrained overloads.
 */
namespace Application.Contracts.Application.Logger.Shared;

public interface ILoggerManager
{
    void LogDebug(string message);
    void LogDebug<T>(T message) where T : class;
    void LogError(string message);
    void LogError(Exception ex);
    void LogError<T>(T message) where T : class;
    void LogInfo<T>(T message) where T : class;
    void LogInfo(string message);
    void LogWarn<T>(T message) where T : class;
    void LogWarn(string message);
}
