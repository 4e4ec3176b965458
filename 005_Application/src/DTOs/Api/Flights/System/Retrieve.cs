/*
 * Reservation lookup by id, with a credential variant; the response returns the stored status and,
 * for a Turna basket, the PNR and ticket numbers, which otherwise stay null.
 */
using System.ComponentModel.DataAnnotations;
using Domain.Enums;

namespace Application.DTOs.Api.Flights.System.Retrieve.Request
{
    public class RetrievePNRRequestDTOModel
    {
        [Required]
        public string ReservationId { get; set; }
    }

    public class RetrievePNRWithCredentialRequestDTOModel : RetrievePNRRequestDTOModel
    {
        [Required]
        public string Username { get; set; }
        [Required]
        public string Password { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.System.Retrieve.Response
{
    public class RetrievePNRResponseDTOModel
    {
        public string ReservationId { get; set; }
        public RequestStatusType Status { get; set; }
        public string PNR { get; set; }
        public List<string> TicketNumbers { get; set; }
    }
}
