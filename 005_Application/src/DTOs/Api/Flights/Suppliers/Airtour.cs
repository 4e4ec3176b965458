/*
 * Request and reply shapes for one supplier's availability search, plus an issue reply that has no
 * members. The search request carries the login together with the route and a departure date given
 * as a string. The reply lists flights with a price each, and Success is a flag inside the body,
 * separate from the HTTP status.
 */
namespace Application.DTOs.Api.Flights.Airtour.Search.Air_Available
{
    public class AirtourFlightSearchRequestDTOModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        public string DepartureDate { get; set; }
    }

    public class AirtourFlightSearchResponseDTOModel
    {
        public bool Success { get; set; }
        public List<AirtourFlightDTOModel> Flights { get; set; }
    }

    public class AirtourFlightDTOModel
    {
        public string FlightId { get; set; }
        public string Airline { get; set; }
        public string FlightNumber { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        /// <summary>
        /// Parsed as DateTime, so a value that is not ISO 8601 makes deserialization throw, which
        /// HttpRestClient turns into an error result.
        /// </summary>
        public DateTime DepartureDateTime { get; set; }
        public decimal Price { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Airtour.Issue
{
    public class AirtourIssueTicketResponseDTOModel
    {
    }
}
