/*
 * Shapes for the panel screens: provider details for route syncing and for listing, dashboard
 * figures, airline rows, an Excel file to download, and the request and reply of a Sepehr
 * active-route fetch.
 */
using Domain.Enums;

namespace Application.DTOs.Panel.Partners
{
    /// <summary>
    /// Holds everything needed to fetch a provider's active routes: the sync and active flags, the
    /// endpoint, the credentials, and the provider type, which may be absent.
    /// </summary>
    public class ProviderInfoForActiveRoutesDTOModel
    {
        public int ProviderId { get; set; }
        public bool HasActiveRouteSync { get; set; }
        public bool IsActive { get; set; }
        public string Url { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public ProviderType? ProviderType { get; set; }
    }

    /// <summary>
    /// Listing shape for providers: the type appears both as an id and as a display name, and only
    /// the username is carried, with no password.
    /// </summary>
    public class ProvidersDTOModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ProviderTypeId { get; set; }
        public string ProviderTypeName { get; set; }
        public string URL { get; set; }
        public string Username { get; set; }
        public bool IsActive { get; set; }
        public bool HasActiveRouteSync { get; set; }
        public bool IsMultiCurrency { get; set; }
    }
}

namespace Application.DTOs.Panel.Base
{
    /// <summary>
    /// Values are preformatted strings for display, apart from the per-status reserve and issue
    /// counts. The current date is given in both Gregorian and solar form.
    /// </summary>
    public class DashboardDTOModel
    {
        public string CurrGregorianDate { get; set; }
        public string CurrSolarDate { get; set; }
        public string ClientName { get; set; }
        public string ClientCreditAmount { get; set; }
        public string ClientCurrencyExpr { get; set; }
        public string ExchangeRateForIIRReseller { get; set; }
        public int ReserveSucceedCount { get; set; }
        public int ReserveCancelledCount { get; set; }
        public int IssueSucceedCount { get; set; }
        public int IssueQueuedCount { get; set; }
        public int IssueFailedCount { get; set; }
    }
}

namespace Application.DTOs.Panel.VairableDefinitions
{
    public class AirlinesDTOModel
    {
        public int Id { get; set; }
        public int ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CallSign { get; set; }
        public string IATA { get; set; }
        public string ICAO { get; set; }
        public string IsActiveName { get; set; }
        public string Country { get; set; }
    }

    /// <summary>
    /// Raw file bytes together with the name under which the file is offered for download.
    /// </summary>
    public class ExcelExportResultDTOModel
    {
        public byte[] FileContent { get; set; }
        public string FileName { get; set; }
    }
}

namespace Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Request
{
    /// <summary>
    /// Credentials for the Sepehr call, plus a flag that is sent along with them.
    /// </summary>
    public class SepehrActiveRouteRequestDTOModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool FetchSupplierWebserviceFlights { get; set; }
    }
}

namespace Application.DTOs.Panel.VairableDefinitions.ActiveRoutes.Sepehr.Response
{
    public class SepehrActiveRouteResponseDTOModel
    {
        /// <summary>
        /// One entry per origin and destination pair, both given as IATA codes.
        /// </summary>
        public List<SepehrActiveRouteDTOModel> ActiveRouteList { get; set; }
    }

    public class SepehrActiveRouteDTOModel
    {
        public string OriginIataCode { get; set; }
        public string DestinationIataCode { get; set; }
    }
}
