/*
 * A search-output rule row that carries only its key, Id.
 */
namespace Domain.Models.VairableDefinitions;

public class FlightSearchOutputRulesModel
{
    public int Id { get; set; }
}
