/*
 * A user whose ClientId is nullable, so a user need not belong to any client.
 */
namespace Domain.Models.Partners;

public class UsersModel
{
    public int Id { get; set; }
    public int? ClientId { get; set; }
    public ClientsModel Client { get; set; }
}
