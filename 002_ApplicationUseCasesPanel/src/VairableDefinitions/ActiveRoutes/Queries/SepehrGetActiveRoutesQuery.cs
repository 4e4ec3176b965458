/*
 * The request message for the Sepehr active-route fetch. Through IUpdateProviderActiveRoutes it
 * fixes its ProviderType to Sepehr and carries the provider's connection details as
 * ProviderInfoForActiveRoutes.
 */
using Application.Contracts.Application;
using Application.DTOs.Panel.Partners;
using Application.DTOs.Shared.Flights;
using Domain.Enums;
using MediatR;

namespace Application.UseCases.Panel.VairableDefinitions.ActiveRoutes.Queries
{
    public class SepehrGetActiveRoutesQuery : IRequest<List<FlightRouteOriginDestinationDTOModel>>, IUpdateProviderActiveRoutes
    {
        #region Properties

        public ProviderType ProviderType => ProviderType.Sepehr;
        public ProviderInfoForActiveRoutesDTOModel ProviderInfoForActiveRoutes { get; set; }

        #endregion
    }
}
