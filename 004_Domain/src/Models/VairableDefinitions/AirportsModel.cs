/*
 * An airport code tied to the city given by CityId.
 */
namespace Domain.Models.VairableDefinitions;

public class AirportsModel
{
    public int Id { get; set; }
    public string Code { get; set; }
    public int CityId { get; set; }
    public CitiesModel City { get; set; }
}
