/*
 * Search input of origin, destination and departure date, with a credential variant; the response
 * is one flat list of flights merged from all providers searched.
 */
using System.ComponentModel.DataAnnotations;

namespace Application.DTOs.Api.Flights.System.Search.Request
{
    public class FlightSearchRequestDTOModel
    {
        [Required]
        public string Origin { get; set; }
        [Required]
        public string Destination { get; set; }
        /// <summary>
        /// Required on a nullable date is what rejects a missing date; the search service then
        /// reads .Value on it without a check.
        /// </summary>
        [Required]
        public DateTime? DepartureDate { get; set; }
    }

    public class FlightSearchWithCredentialRequestDTOModel : FlightSearchRequestDTOModel
    {
        [Required]
        public string Username { get; set; }
        [Required]
        public string Password { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.System.Search.Response
{
    public class FlightSearchResponseDTOModel
    {
        public List<FlightSearchItemDTOModel> Flights { get; set; }
    }

    public class FlightSearchItemDTOModel
    {
        public int ProviderId { get; set; }
        /// <summary>
        /// Passed back unchanged in a booking request together with ProviderId; for Turna it also
        /// carries session data.
        /// </summary>
        public string FlightProposalReference { get; set; }
        public string Airline { get; set; }
        public string FlightNumber { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        public DateTime DepartureDateTime { get; set; }
        public decimal Price { get; set; }
    }
}
