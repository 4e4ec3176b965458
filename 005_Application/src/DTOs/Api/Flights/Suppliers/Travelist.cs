/*
 * Request and reply shapes for another supplier's login, offer check and booking, using lowercase
 * and snake_case property names. Those names pass unchanged through the camelCase naming that
 * JsonContent applies by default, and every reply wraps its payload as message plus data.
 */
using Application.DTOs.Api.Flights.System.Reserve.Request;

namespace Application.DTOs.Api.Flights.Travelist.Authentication.Login
{
    public class TravelistLoginRequestDTOModel
    {
        public string username { get; set; }
        public string password { get; set; }
    }

    public class TravelistLoginResponseDTOModel
    {
        public string message { get; set; }
        public TravelistLoginDataDTOModel data { get; set; }
    }

    public class TravelistLoginDataDTOModel
    {
        public string token { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Travelist.Reserve.CheckOffer
{
    public class TravelistCheckOfferRequestDTOModel
    {
        /// <summary>
        /// Identifies the offer to check; the reply returns a reservation_id and a price.
        /// </summary>
        public string buy_id { get; set; }
    }

    public class TravelistCheckOfferResponseDTOModel
    {
        public string message { get; set; }
        public TravelistCheckOfferDataDTOModel data { get; set; }
    }

    public class TravelistCheckOfferDataDTOModel
    {
        public string reservation_id { get; set; }
        public decimal price { get; set; }
    }
}

namespace Application.DTOs.Api.Flights.Travelist.Issue.Book
{
    public class TravelistBookingRequestDTOModel
    {
        /// <summary>
        /// Carries the same field name, reservation_id, that the offer check's reply data returns.
        /// </summary>
        public string reservation_id { get; set; }
        public List<PassengerDTOModel> passengers { get; set; }
    }

    public class TravelistBookingResponseDTOModel
    {
        public string message { get; set; }
        public TravelistBookingDataDTOModel data { get; set; }
    }

    public class TravelistBookingDataDTOModel
    {
        /// <summary>
        /// Nullable, so a reply without data.id deserializes to null rather than 0.
        /// </summary>
        public long? id { get; set; }
    }
}
