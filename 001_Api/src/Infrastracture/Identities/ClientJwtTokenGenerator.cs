/*
 * Builds signed JWTs that identify an API client. Generate puts the client id, as a decimal string
 * (42 becomes "42"), into a single Sid claim, signs the token with HMAC-SHA256 using the
 * configured jwtTokenKey, and returns the compact serialized string.
 */
using Application.Contracts.Application.Identities.Api;
using Application.Contracts.Common;
using Application.Objects.Shared;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace Api.Infrastracture.Identities
{
    public class ClientJwtTokenGenerator : ISingleton, IClientJwtTokenGenerator
    {
        private readonly IOptions<AppConfig> _appConfig;

        public ClientJwtTokenGenerator(IOptions<AppConfig> appConfig)
        {
            _appConfig = appConfig;
        }

        public string Generate(int clientId, DateTime? expiresAt)
        {
            JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
            // The signing key is the ASCII bytes of the configured secret, so anything checking
            // these signatures must derive its key bytes the same way.
            byte[] key = Encoding.ASCII.GetBytes(_appConfig.Value.jwtTokenKey);

            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[]
                {
                    new Claim(ClaimTypes.Sid, clientId.ToString())
                }),
                SigningCredentials = new SigningCredentials
                    (new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256)
            };
            // A null expiresAt leaves Expires unset, which hands the token's lifetime to the
            // handler's own defaults.
            if (expiresAt.HasValue)
            {
                tokenDescriptor.Expires = expiresAt.Value;
            }

            var token = tokenHandler.CreateToken(tokenDescriptor);
            return tokenHandler.WriteToken(token);
        }

    }
}
