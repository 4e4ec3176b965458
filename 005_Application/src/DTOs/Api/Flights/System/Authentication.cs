/*
 * Request and response shapes for getting a token, either with username and password or with an
 * access key; the response pairs the token with the time it expires.
 */
using System.ComponentModel.DataAnnotations;

namespace Application.DTOs.Api.Flights.System.Authentication;

public class AuthenticationRequestDTOModel
{
    [Required]
    public string Username { get; set; }
    [Required]
    public string Password { get; set; }
}

public class AuthenticationWithAccessKeyRequestDTOModel
{
    [Required]
    public string AccessKey { get; set; }
}

public class AuthenticationResponseDTOModel
{
    public string Token { get; set; }
    public DateTime ExpiresAt { get; set; }
}
