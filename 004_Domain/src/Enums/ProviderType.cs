/*
 * Supplier kinds with explicit values 1 to 4; each IUpdateProviderActiveRoutes implementation
 * reports one.
 */
namespace Domain.Enums;

public enum ProviderType
{
    Turna = 1,
    Airtour = 2,
    Travelist = 3,
    Sepehr = 4
}
