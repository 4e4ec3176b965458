/*
 * Offers a single POST endpoint that reloads the clients memory cache, gated by a time-limited
 * token. The posted HashId is decrypted to a Unix timestamp and compared with the current UTC Unix
 * time. Only a token that has not yet expired triggers the reload.
 */
using System;
using System.Threading.Tasks;
using Api.Infrastracture.ActionFilters;
using Application.Contracts.Application.MemoryCache.Api;
using Application.Extentions.Shared;
using Application.DTOs.Shared;
using Application.Objects.Panel;
using Asp.Versioning;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;

namespace Api.Controllers.V1;

[ApiController]
[ApiVersion("1")]
[ModelValidatorAsync]
public class UpdateMemoryParamentersController : ControllerBase
{
    readonly IClientsMemoryCache _clientsMemoryCache;

    public UpdateMemoryParamentersController(
        IClientsMemoryCache clientsMemoryCache)
    {
        _clientsMemoryCache = clientsMemoryCache;
    }

    [HttpPost]
    [Route("UpdateClient")]
    public async Task<SysResult> UpdateClient([FromBody] HashIdentifierDTOModel request)
    {
        // Convert.ToInt64 throws a FormatException if the decrypted text is not an integer, so a
        // malformed token fails before the time check.
        var expiryUnixTime = Convert.ToInt64(request.HashId.DecriptWithDESAlgoritm(false));
        var nowUnixTime = DateTime.UtcNow.ToUnixDateTime();
        // The comparison is strict: with an expiry of 1000 and now at 1000 the request passes, but
        // at 1001 it throws.
        if (nowUnixTime > expiryUnixTime)
        {
            throw new Exception("InvalidParameter");

        }

        // The reload is awaited before the success result is built, so IsSuccess means the Update
        // call returned without throwing.
        await _clientsMemoryCache.Update();
        return new()
        {
            IsSuccess = true,
            Message = "Operation was successful",
        };
    }
}
