/*
 * Reports the caller's time zone for panel requests, read from the TimeZone request header.
 */
using Application.Contracts.Application.Identities.Panel;
using Application.Contracts.Common;
using Microsoft.AspNetCore.Http;

namespace Api.Infrastracture.Identities
{
    public class CurrentUserContext : ICurrentUserContext, ISingleton
    {
        private readonly IHttpContextAccessor _contextAccessor;

        public CurrentUserContext(IHttpContextAccessor contextAccessor)
        {
            _contextAccessor = contextAccessor;
        }

        /// <summary>
        /// The zone the panel sends with the request, else Tehran's.
        /// </summary>
        public string GetTimeZone()
        {
            // A missing header yields empty StringValues, so FirstOrDefault returns null and the
            // default applies. With no HttpContext at all, as outside a request, the ?. also falls
            // through to it.
            return _contextAccessor.HttpContext?.Request.Headers["TimeZone"].FirstOrDefault() ?? "Asia/Tehran";
        }
    }
}
