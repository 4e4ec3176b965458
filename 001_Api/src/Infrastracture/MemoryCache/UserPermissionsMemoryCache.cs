/*
 * Implements IUserPermissionsMemoryCache with the ISingleton marker, declaring no members of its
 * own.
 */
using Application.Contracts.Application.Identities.Panel;
using Application.Contracts.Common;

namespace Api.Infrastracture.MemoryCache
{
    public class UserPermissionsMemoryCache : ISingleton, IUserPermissionsMemoryCache
    {
    }
}
