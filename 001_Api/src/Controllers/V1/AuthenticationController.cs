/*
 * Exposes two POST login endpoints, each reachable under the versioned "api/v{version}" path and a
 * bare path. Each wraps the posted body in a MediatR query and returns that handler's
 * AuthenticationResponseDTOModel unchanged. One takes a credential request and the other an
 * access-key request. The controller keeps no state beyond the mediator, and ModelValidatorAsync
 * rejects an invalid body before either action runs.
 */
using System.Threading.Tasks;
using Api.Infrastracture.ActionFilters;
using Application.DTOs.Api.Flights.System.Authentication;
using Application.UseCases.Api.Partners.ClientUsers.Queries;
using Asp.Versioning;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;

namespace Api.Controllers.V1;

[SwaggerTag("پرواز")]
[ApiController]
[ApiVersion("1")]
[ModelValidatorAsync]
public class AuthenticationController : ControllerBase
{
    private readonly IMediator _mediator;

    public AuthenticationController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/Authentication")]
    [Route("Authentication")]
    public async Task<AuthenticationResponseDTOModel> Login([FromBody] AuthenticationRequestDTOModel request)
    {
        // MediatR picks the handler by the query's type, so this action and LoginWithAccessKey
        // reach different handlers even though both return the same response type.
        var GetClientUserInfo = await _mediator.Send(new GetClientUserLoginInfoQuery()
        {
            AuthenticationRequest = request
        });

        return GetClientUserInfo;
    }

    [HttpPost]
    [Route("api/v{version:apiVersion}/AuthenticationWithAccessKey")]
    [Route("AuthenticationWithAccessKey")]
    public async Task<AuthenticationResponseDTOModel> LoginWithAccessKey([FromBody] AuthenticationWithAccessKeyRequestDTOModel request)
    {
        var GetClientUserInfo = await _mediator.Send(new GetClientUserLoginWithAccessKeyInfoQuery()
        {
            AuthenticationWithAccessKeyRequest = request
        });

        return GetClientUserInfo;
    }
}
