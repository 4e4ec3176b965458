/*
 * Stored provider kind; its Name labels the groups in the panel's provider combo box.
 */
namespace Domain.Models.ConstDefinitions;

public class ProviderTypesModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool IsSupportActiveRouteSync { get; set; }
}
