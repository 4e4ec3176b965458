/*
 * A city that holds only its Id and Code.
 */
namespace Domain.Models.VairableDefinitions;

public class CitiesModel
{
    public int Id { get; set; }
    public string Code { get; set; }
}
