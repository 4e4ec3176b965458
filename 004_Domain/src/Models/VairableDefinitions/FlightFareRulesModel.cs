/*
 * A fare rule row that carries only its key, Id.
 */
namespace Domain.Models.VairableDefinitions;

public class FlightFareRulesModel
{
    public int Id { get; set; }
}
