using Application.Objects.Panel;
using MediatR;

namespace Application.UseCases.Panel.VairableDefinitions.Airlines.Queries
{
    public class GetAirlinesListQuery : IRequest<SysResult>
    {
        #region Properties

        public AirlinesRequestFilters airlinesRequestFilters { get; set; }

        #endregion
    }

    /// <summary>
    /// Status: -1 any, 0 inactive, otherwise active; CountryId: -1 any; SearchValue matches code or name.
    /// </summary>
    public class AirlinesRequestFilters
    {
        public int Status { get; set; } = -1;
        public int CountryId { get; set; } = -1;
        public string SearchValue { get; set; }
    }
}
