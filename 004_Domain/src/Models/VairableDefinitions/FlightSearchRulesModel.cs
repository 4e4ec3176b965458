/*
 * A search rule row that carries only its key, Id.
 */
namespace Domain.Models.VairableDefinitions;

public class FlightSearchRulesModel
{
    public int Id { get; set; }
}
