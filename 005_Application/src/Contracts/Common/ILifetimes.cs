namespace Application.Contracts.Common;

/// <summary>
/// A class marked with it is registered once for the whole application, for each interface it implements.
/// </summary>
public interface ISingleton
{
}

/// <summary>
/// A class marked with it is registered once a scope (a request), for each interface it implements.
/// </summary>
public interface IScoped
{
}
