/*
 * Wraps one static NLog logger behind ILoggerManager. Plain strings are wrapped in a
 * LogMessageTextObject and exceptions in a LogExceptionMessageObject, while the generic overloads
 * pass any object through unchanged. Every entry is written with the same structured template.
 */
using Application.Contracts.Application.Logger.Shared;
using Application.Contracts.Common;
using Application.Objects.Shared;
using NLog;

namespace Api.Infrastracture.Logs
{
    public class LoggerManager : ILoggerManager,ISingleton
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public LoggerManager()
        {
        }

        public void LogDebug(string message)
        {
            LogMessageTextObject data = new LogMessageTextObject() { text = message };
            // The @ in the template tells NLog to serialize the object's properties rather than
            // call ToString, so every entry lands under the same property name.
            logger.Debug("{@Mesage}", data);
        }

        public void LogDebug<T>(T message) where T : class
        {
            logger.Debug("{@Mesage}", message);
        }

        public void LogError(string message)
        {
            LogMessageTextObject data = new LogMessageTextObject() { text = message };
            logger.Error("{@Mesage}", data);
        }

        public void LogError(Exception ex)
        {
            // Keeps only the first line of the stack trace, or an empty string when there is none:
            // a trace "at A.M()\n   at B.N()" is stored as "at A.M()". The inner message is null
            // when there is no inner exception.
            LogExceptionMessageObject data = new LogExceptionMessageObject()
            {
                innerExceptionMessage = ex.InnerException?.Message,
                exceptionType = ex.GetType().Name,
                text = ex.Message,
                stackTrace = string.IsNullOrWhiteSpace(ex.StackTrace) ? string.Empty : ex.StackTrace.Split('\n')[0]
            };

            logger.Error("{@Mesage}", data);
        }

        public void LogError<T>(T message) where T : class
        {
            logger.Error<T>("{@Mesage}", message);

        }

        public void LogInfo<T>(T message) where T : class
        {

            logger.Info<T>("{@Mesage}", message);
        }

        public void LogInfo(string message)
        {
            LogMessageTextObject data = new LogMessageTextObject() { text = message };
            logger.Info("{@Mesage}", data);
        }

        public void LogWarn<T>(T message) where T : class
        {
            logger.Warn<T>("{@Mesage}", message);

        }

        public void LogWarn(string message)
        {
            LogMessageTextObject data = new LogMessageTextObject() { text = message };
            logger.Warn("{@Mesage}", data);
        }
    }
}
