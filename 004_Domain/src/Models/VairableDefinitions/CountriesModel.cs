/*
 * A country with its Id and Name, referenced by airlines.
 */
namespace Domain.Models.VairableDefinitions;

public class CountriesModel
{
    public int Id { get; set; }
    public string Name { get; set; }
}
