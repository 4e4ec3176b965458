/*
 * Small shared shapes: a required hash identifier, an airport code with its city code and id as
 * held in the memory cache, and an origin and destination pair.
 */
using System.ComponentModel.DataAnnotations;

namespace Application.DTOs.Shared
{
    public class HashIdentifierDTOModel
    {
        [Required]
        public string HashId { get; set; }
    }
}

namespace Application.DTOs.Shared.VairableDefinitions
{
    public class AirportsMemoryCacheDTOModel
    {
        public string AirportCode { get; set; }
        public string CityCode { get; set; }
        public int CityId { get; set; }
    }
}

namespace Application.DTOs.Shared.Flights
{
    public class FlightRouteOriginDestinationDTOModel
    {
        public string Origin { get; set; }
        public string Destination { get; set; }
    }
}
