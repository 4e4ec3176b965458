/*
 * Two message-only exceptions, one for failed authorization and one for rejected input, such as
 * the reserve service's "ProviderId".
 */
namespace Application.Exceptions.Api;

public class UnauthorizedException : Exception
{
    public UnauthorizedException(string message) : base(message)
    {
    }
}

public class InvalidInputParametersException : Exception
{
    public InvalidInputParametersException(string message) : base(message)
    {
    }
}
