/*
 * One booking request that a client sends to a provider. It holds a status, registration time, the
 * proposal and provider reservation references and the price. All passengers are kept together in
 * one string.
 */
namespace Domain.Models.Bookings;

public class RequestsModel
{
    public int Id { get; set; }
    public int ClientId { get; set; }
    public int ProviderId { get; set; }
    public int RequestStatusTypeId { get; set; }
    public RequestStatusTypesModel RequestStatusType { get; set; }
    public DateTime RegDateTime { get; set; }
    public string FlightProposalReference { get; set; }
    public string ProviderReservationId { get; set; }
    public decimal Price { get; set; }
    public string Passengers { get; set; }
}
