/*
 * Returns the first claim's value as an int, so claim order decides the result; an empty sequence
 * or a non-numeric value throws.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace Api.Infrastracture.Extentions;

public static class ClaimsExtensions
{
    public static int GetClientId(this IEnumerable<Claim> claims)
    {
        return Convert.ToInt32(claims.ToList()[0].Value);
    }
}
