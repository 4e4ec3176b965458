using Application.DTOs.Api.Flights.System.Authentication;
using MediatR;

namespace Application.UseCases.Api.Partners.ClientUsers.Queries
{
    public class GetClientUserLoginInfoQuery : IRequest<AuthenticationResponseDTOModel>
    {
        #region Properties

        public AuthenticationRequestDTOModel AuthenticationRequest { get; set; }

        #endregion
    }

    public class GetClientUserLoginWithAccessKeyInfoQuery : IRequest<AuthenticationResponseDTOModel>
    {
        #region Properties

        public AuthenticationWithAccessKeyRequestDTOModel AuthenticationWithAccessKeyRequest { get; set; }

        #endregion
    }

    /// <summary>
    /// The id of the client whose API username and password these are; wrong ones are refused.
    /// </summary>
    public class GetClientIdByApiUsernamePassQuery : IRequest<int>
    {
        #region Properties

        public string APIUsername { get; set; }
        public string Password { get; set; }

        #endregion
    }
}
