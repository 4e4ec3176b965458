/*
 * Four loggers turn supplier calls and background failures into log entries by handing
 * ILoggerManager an anonymous object of chosen fields, which selects its generic,
 * class-constrained overloads rather than the string ones. Booking calls go out at info level with
 * reservation, client, provider, URL, numeric status and reply body. Authentication calls go out
 * at info level with provider Id, URL and status only. Search failures go out at error level with
 * the raw error text, and background exceptions are passed whole.
 */
using Application.Contracts.Application.Logger.Api;
using Application.Contracts.Application.Logger.Shared;
using Application.Contracts.Common;
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;
using Domain.Models.Partners;

namespace Api.Infrastracture.Logs
{
    /// <summary>
    /// A supplier's booking call: what was asked, under which reservation, and what came back.
    /// </summary>
    public class ProviderRequestLogger : IProviderRequestLogger, ISingleton
    {
        private readonly ILoggerManager _loggerManager;

        public ProviderRequestLogger(ILoggerManager loggerManager)
        {
            _loggerManager = loggerManager;
        }

        /// <summary>
        /// Logs one booking step. actionType.ToString writes the member name, for example checkout,
        /// and the status is cast to int so a not-found reply appears as 404 rather than NotFound.
        /// </summary>
        public void Write<T>(ApiRequest request, ApiResponse<T> response, LogActionType actionType, string reservationID, int clientId, int providerId)
        {
            _loggerManager.LogInfo(new { actionType = actionType.ToString(), reservationID, clientId, providerId, request.Url, statusCode = (int)response.StatusCode, response.Response });
        }
    }

    public class ProviderAuthenticationLogger : IProviderAuthenticationLogger, ISingleton
    {
        private readonly ILoggerManager _loggerManager;

        public ProviderAuthenticationLogger(ILoggerManager loggerManager)
        {
            _loggerManager = loggerManager;
        }

        /// <summary>
        /// The reply body is left out of this entry, so the login call can be traced only by
        /// provider, URL and status.
        /// </summary>
        public void Write<T>(ApiRequest request, ApiResponse<T> response, ProvidersModel provider)
        {
            _loggerManager.LogInfo(new { providerId = provider.Id, request.Url, statusCode = (int)response.StatusCode });
        }
    }

    public class ProviderSearchErrorLogger : IProviderSearchErrorLogger, ISingleton
    {
        private readonly ILoggerManager _loggerManager;

        public ProviderSearchErrorLogger(ILoggerManager loggerManager)
        {
            _loggerManager = loggerManager;
        }

        public void Write(ApiRequest request, string errorResponse, ClientProvidersDTOModel clientProvider)
        {
            _loggerManager.LogError(new { clientProvider.ClientId, clientProvider.ProviderId, request.Url, errorResponse });
        }
    }

    public class SystemBackgroundworkerExceptionLogger : ISystemBackgroundworkerExceptionLogger, ISingleton
    {
        private readonly ILoggerManager _loggerManager;

        public SystemBackgroundworkerExceptionLogger(ILoggerManager loggerManager)
        {
            _loggerManager = loggerManager;
        }

        public void Write(Exception ex)
        {
            _loggerManager.LogError(ex);
        }
    }
}
