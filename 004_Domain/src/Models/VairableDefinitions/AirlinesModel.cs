/*
 * An airline with its code, name, call sign, IATA and ICAO codes and an active flag, tied to the
 * country given by CountryId.
 */
namespace Domain.Models.VairableDefinitions;

public class AirlinesModel
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Callsign { get; set; }
    public string IATA { get; set; }
    public string ICAO { get; set; }
    public bool IsActive { get; set; }
    public int CountryId { get; set; }
    public CountriesModel Country { get; set; }
}
