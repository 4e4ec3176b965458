/*
 * Contracts for the structured log entries of supplier calls and background-worker failures.
 * ProviderRequestLogger and its siblings implement them by forwarding to ILoggerManager, with each
 * method taking exactly the objects whose fields end up in the entry.
 */
using Application.DTOs.Api.Partners;
using Application.Objects.Shared;
using Domain.Enums;
using Domain.Models.Partners;

namespace Application.Contracts.Application.Logger.Api;

public interface IProviderRequestLogger
{
    void Write<T>(ApiRequest request, ApiResponse<T> response, LogActionType actionType, string reservationID, int clientId, int providerId);
}

public interface IProviderAuthenticationLogger
{
    void Write<T>(ApiRequest request, ApiResponse<T> response, ProvidersModel provider);
}

public interface IProviderSearchErrorLogger
{
    void Write(ApiRequest request, string errorResponse, ClientProvidersDTOModel clientProvider);
}

public interface ISystemBackgroundworkerExceptionLogger
{
    void Write(Exception ex);
}
