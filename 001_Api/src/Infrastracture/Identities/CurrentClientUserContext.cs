/*
 * Gives the id of the client behind the current request by passing the authenticated user's claims
 * to the GetClientId claims extension.
 */
using Api.Infrastracture.Extentions;
using Application.Contracts.Application.Identities.Api;
using Application.Contracts.Common;
using Microsoft.AspNetCore.Http;

namespace Api.Infrastracture.Identities
{
    public class CurrentClientUserContext : IScoped, ICurrentClientUserContext
    {
        private readonly IHttpContextAccessor _contextAccessor;

        public CurrentClientUserContext(IHttpContextAccessor contextAccessor)
        {
            _contextAccessor = contextAccessor;
        }

        public int GetClientId()
        {
            // Only valid while an HTTP request is being served, because HttpContext is read
            // directly.
            return _contextAccessor.HttpContext.User.Claims.GetClientId();
        }
    }
}
