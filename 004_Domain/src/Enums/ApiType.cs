/*
 * Request kind; HttpRestClient sends Get as GET and both Rest and Post as POST.
 */
namespace Domain.Enums;

public enum ApiType
{
    Rest,
    Post,
    Get
}
