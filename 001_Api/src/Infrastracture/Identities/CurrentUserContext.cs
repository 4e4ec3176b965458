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
    }
}
