/*
 * A request message identifying the user and their group. The handler uses the group to decide
 * whether issue counts are computed.
 */
using Application.Enums.Panel;
using Application.Objects.Panel;
using Application.DTOs.Panel.Base;
using MediatR;

namespace Application.UseCases.Panel.System.Dashboard.Queries
{
    public class GetDashboardQuery : IRequest<SysResult<DashboardDTOModel>>
    {
        public int userId { get; set; }
        public UserGroup userGroup { get; set; }
    }
}
