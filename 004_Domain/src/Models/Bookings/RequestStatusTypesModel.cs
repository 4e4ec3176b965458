/*
 * Lookup row naming a status that RequestsModel points to through RequestStatusTypeId.
 */
namespace Domain.Models.Bookings;

public class RequestStatusTypesModel
{
    public int Id { get; set; }
    public string Name { get; set; }
}
