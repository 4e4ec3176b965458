/*
 * Request and reply shapes for a supplier whose booking runs on a basket. A search returns session
 * data and proposals, and allocating a ProposalId yields a BasketId and a price. Reserve,
 * checkout, payment and get-basket each send that BasketId. Reserve also sends the passengers and
 * reports a price change or cancellation with the new total, while get-basket returns the status,
 * PNR and ticket numbers.
 */
using Application.DTOs.Api.Flights.System.Reserve.Request;

namespace Application.DTOs.Api.Flights.Turna.FlightSearch
{
    public class TurnaFlightSearchRequestDTOModel
    {
        public string Origin { get; set; }
        public string Destination { get; set; }
        /// <summary>
        /// Sent as a string, so the caller chooses its format.
        /// </summary>
        public string DepartureDate { get; set; }
    }

    public class TurnaFlightSearchResponseDTOModel
    {
        public string SessionId { get; set; }
        public string SessionToken { get; set; }
        public List<TurnaProposalDTOModel> Proposals { get; set; }
    }

    public class TurnaProposalDTOModel
    {
        public string ProposalId { get; set; }
        public string Airline { get; set; }
        public string FlightNumber { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        /// <summary>
        /// Parsed as DateTime, so a value that is not ISO 8601 makes deserialization throw, and
        /// HttpRestClient then reports the call as failed.
        /// </summary>
        public DateTime DepartureDateTime { get; set; }
        public decimal Price { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Turna.Reserve.Allocate
{
    public class TurnaAllocateRequestDTOModel
    {
        /// <summary>
        /// Takes the ProposalId of one proposal from the search reply.
        /// </summary>
        public string ProposalId { get; set; }
    }

    public class TurnaAllocateResponseDTOModel
    {
        public long BasketId { get; set; }
        public decimal Price { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Turna.Reserve.Reserve
{
    public class TurnaReserveRequestDTOModel
    {
        public long BasketId { get; set; }
        public List<PassengerDTOModel> Passengers { get; set; }
    }

    public class TurnaReserveResponseDTOModel
    {
        public long BasketId { get; set; }
        /// <summary>
        /// A canceled reservation and a changed price are reported as separate flags, and
        /// TotalPrice gives the total that the reply states.
        /// </summary>
        public bool IsReservationCanceled { get; set; }
        public bool IsPriceChanged { get; set; }
        public decimal TotalPrice { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Turna.Issue.CheckOut
{
    public class TurnaCheckOutRequestDTOModel
    {
        public long BasketId { get; set; }
    }

    public class TurnaCheckOutResponseDTOModel
    {
        public long BasketId { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Turna.Issue.Payment
{
    public class TurnaPaymentRequestDTOModel
    {
        public long BasketId { get; set; }
    }

    public class TurnaPaymentResponseDTOModel
    {
        public long BasketId { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Turna.Retrieve
{
    public class TurnaGetBasketRequestDTOModel
    {
        public long BasketId { get; set; }
    }

    public class TurnaGetBasketResponseDTOModel
    {
        public long BasketId { get; set; }
        /// <summary>
        /// Reserved, Paid, Ticketed or Failed.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// PNR and TicketNumbers are simply null when the reply omits them, since missing JSON
        /// properties leave the defaults in place.
        /// </summary>
        public string PNR { get; set; }
        public List<string> TicketNumbers { get; set; }
    }
}
