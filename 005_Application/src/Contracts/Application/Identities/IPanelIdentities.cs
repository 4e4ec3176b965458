namespace Application.Contracts.Application.Identities.Panel;

public interface ICurrentUserContext
{
    /// <summary>
    /// The time zone id that the current user's dates are shown in.
    /// </summary>
    string GetTimeZone();
}

public interface IUserPermissionsMemoryCache
{
}
