/*
 * Answers three MediatR queries about client API credentials: username and password to a token,
 * access key to a token, and username and password to the bare client id. Both password paths
 * share FindClientId, which hashes the password with MD5Encryption and compares the result with
 * the stored hash. Both token paths share GenerateToken. Every failed match throws
 * UnauthorizedException, so no handler returns null or a zero id.
 */
using Application.Contracts.Application.Identities.Api;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.Flights.System.Authentication;
using Application.Exceptions.Api;
using Application.Extentions.Shared;
using Application.UseCases.Api.Partners.ClientUsers.Queries;
using Domain.Models.Partners;
using MediatR;

namespace Application.UseCases.Api.Partners.ClientUsers.Handlers.Queries
{
    internal class ClientUsersQueriesHandler : IRequestHandler<GetClientUserLoginInfoQuery, AuthenticationResponseDTOModel>,
                                               IRequestHandler<GetClientUserLoginWithAccessKeyInfoQuery, AuthenticationResponseDTOModel>,
                                               IRequestHandler<GetClientIdByApiUsernamePassQuery, int>
    {
        #region Fields

        private readonly IRepository<ClientsModel> _clientsRepository;
        private readonly IClientJwtTokenGenerator _clientJwtTokenGenerator;

        #endregion

        #region Constructors

        public ClientUsersQueriesHandler(IRepository<ClientsModel> clientsRepository, IClientJwtTokenGenerator clientJwtTokenGenerator)
        {
            _clientsRepository = clientsRepository;
            _clientJwtTokenGenerator = clientJwtTokenGenerator;
        }

        #endregion

        #region Methods

        public async Task<AuthenticationResponseDTOModel> Handle(GetClientUserLoginInfoQuery request, CancellationToken cancellationToken)
        {
            return GenerateToken(await FindClientId(request.AuthenticationRequest.Username, request.AuthenticationRequest.Password));
        }

        public async Task<AuthenticationResponseDTOModel> Handle(GetClientUserLoginWithAccessKeyInfoQuery request, CancellationToken cancellationToken)
        {
            var accessKey = request.AuthenticationWithAccessKeyRequest.AccessKey;
            // The key must match exactly one client's APIAccessKey. If two clients share a key,
            // SingleOrDefaultAsync throws rather than picking one.
            var client = await _clientsRepository.SingleOrDefaultAsync(c => c.APIAccessKey == accessKey);
            if (client == null)
            {
                throw new UnauthorizedException("");
            }

            return GenerateToken(client.Id);
        }

        /// <summary>
        /// Returns the lookup task without awaiting it, so an UnauthorizedException surfaces
        /// wherever the caller awaits the result.
        /// </summary>
        public Task<int> Handle(GetClientIdByApiUsernamePassQuery request, CancellationToken cancellationToken)
        {
            return FindClientId(request.APIUsername, request.Password);
        }

        private async Task<int> FindClientId(string apiUsername, string password)
        {
            // Only the hash goes into the query filter, so the plain password is never compared
            // against a column. The stored APIPasswordHash must therefore be written with the same
            // MD5Encryption.HashMD5.
            var passwordHash = MD5Encryption.HashMD5(password);
            // Username and hash are matched in one query. A wrong username and a wrong password
            // give the same exception.
            var client = await _clientsRepository.SingleOrDefaultAsync(c => c.APIUsername == apiUsername && c.APIPasswordHash == passwordHash);
            if (client == null)
            {
                throw new UnauthorizedException("");
            }

            return client.Id;
        }

        /// <summary>
        /// A token for the client, valid for one day.
        /// </summary>
        private AuthenticationResponseDTOModel GenerateToken(int clientId)
        {
            // The same expiresAt value goes to the token generator and into the response. A login
            // at 10:00 UTC therefore reports 10:00 UTC on the next day, the exact instant handed
            // to Generate.
            var expiresAt = DateTime.UtcNow.AddDays(1);
            return new AuthenticationResponseDTOModel
            {
                Token = _clientJwtTokenGenerator.Generate(clientId, expiresAt),
                ExpiresAt = expiresAt
            };
        }

        #endregion
    }
}
