/*
 * An issue request names a reservation by its id, with a variant that carries API credentials in
 * the body; the response echoes the id with the status the issue reached, which FlightIssueService
 * sets to IssueQueued, IssueSucceeded or IssueFailed.
 */
using System.ComponentModel.DataAnnotations;
using Domain.Enums;

namespace Application.DTOs.Api.Flights.System.Issue.Request
{
    public class IssueTicketRequestDTOModel
    {
        [Required]
        public string ReservationId { get; set; }
    }

    public class IssueTicketWithCredentialRequestDTOModel : IssueTicketRequestDTOModel
    {
        [Required]
        public string Username { get; set; }
        [Required]
        public string Password { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.System.Issue.Response
{
    public class IssueTicketResponseDTOModel
    {
        public string ReservationId { get; set; }
        public RequestStatusType Status { get; set; }
    }
}
