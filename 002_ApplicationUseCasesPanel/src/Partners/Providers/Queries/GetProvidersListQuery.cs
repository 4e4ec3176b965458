/*
 * A request message with no parameters, answered with an untyped SysResult.
 */
using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.Partners.Providers.Queries
{
    public class GetProvidersListQuery : IRequest<SysResult>
    {
    }
}
