/*
 * Three currencies with explicit values starting at 1, which ICurrenciesMemoryCache can look up.
 */
namespace Domain.Enums;

public enum CurrencyType
{
    IRR = 1,
    USD = 2,
    EUR = 3
}
