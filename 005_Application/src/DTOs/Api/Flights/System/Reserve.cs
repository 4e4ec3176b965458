/*
 * Request and response shapes for booking a searched proposal and for accepting a changed price. A
 * booking names the provider and the proposal reference taken from a search result, plus at least
 * one passenger, and each request has a variant with API credentials in the body. The response
 * carries the new reservation id, its status and price, and whether the price changed.
 */
using System.ComponentModel.DataAnnotations;
using Domain.Enums;

namespace Application.DTOs.Api.Flights.System.Reserve.Request
{
    public class BookingRequestDTOModel
    {
        /// <summary>
        /// Range(1, int.MaxValue) rejects zero and negative provider ids.
        /// </summary>
        [Range(1, int.MaxValue)]
        public int ProviderId { get; set; }
        [Required]
        public string FlightProposalReference { get; set; }
        /// <summary>
        /// MinLength(1) rejects an empty list; the whole list is stored as JSON on the reservation
        /// and sent again at issue or price confirmation.
        /// </summary>
        [Required, MinLength(1)]
        public List<PassengerDTOModel> Passengers { get; set; }
    }

    public class BookingWithCredentialRequestDTOModel : BookingRequestDTOModel
    {
        [Required]
        public string Username { get; set; }
        [Required]
        public string Password { get; set; }
    }

    public class PassengerDTOModel
    {
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
        public DateTime? BirthDate { get; set; }
    }

    public class ReservePriceChangeConfirmRequestDTOModel
    {
        [Required]
        public string ReservationId { get; set; }
    }

    public class ReservePriceChangeConfirmWithCredentialRequestDTOModel : ReservePriceChangeConfirmRequestDTOModel
    {
        [Required]
        public string Username { get; set; }
        [Required]
        public string Password { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.System.Reserve.Response
{
    public class BookingResponseDTOModel
    {
        public string ReservationId { get; set; }
        public RequestStatusType Status { get; set; }
        public decimal Price { get; set; }
        public bool IsPriceChanged { get; set; }
    }
}
