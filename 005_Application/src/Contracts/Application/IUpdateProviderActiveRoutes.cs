/*
 * Implementations state which supplier kind they serve and expose a settable holder of provider
 * information for active routes.
 */
using Application.DTOs.Panel.Partners;
using Domain.Enums;

namespace Application.Contracts.Application;

public interface IUpdateProviderActiveRoutes
{
    ProviderType ProviderType { get; }
    ProviderInfoForActiveRoutesDTOModel ProviderInfoForActiveRoutes { get; set; }
}
