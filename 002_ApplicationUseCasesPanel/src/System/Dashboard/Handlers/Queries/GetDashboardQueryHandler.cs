/*
 * Builds the panel dashboard. It asks the mediator for the client linked to the requesting user
 * and formats that client's name, credit and currency for display. It then loads a slim projection
 * of booking requests, scoped to that client when its id is positive, and counts them by status in
 * memory. The current Gregorian date is added, along with the solar date in the current user's
 * time zone. Both issue counts are computed only for admin users, and every other group gets zero
 * for them.
 */
using Application.Contracts.Application.Identities.Panel;
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Panel.Base;
using Application.Enums.Panel;
using Application.Enums.Shared;
using Application.Extentions.Shared;
using Application.Objects.Panel;
using Application.Resources.Panel;
using Application.UseCases.Panel.Partners.Clients.Queries;
using Application.UseCases.Panel.System.Dashboard.Queries;
using Domain.Enums;
using Domain.Models.Bookings;
using Domain.Models.Partners;
using MediatR;

namespace Application.UseCases.Panel.System.Dashboard.Handlers.Queries
{
    public class GetDashboardQueryHandler : IRequestHandler<GetDashboardQuery, SysResult<DashboardDTOModel>>
    {
        private readonly IRepository<RequestsModel> _requestsRepository;
        private readonly IMediator _mediator;
        private readonly ICurrentUserContext _currentUserContext;

        public GetDashboardQueryHandler(IRepository<RequestsModel> requestsRepository, IMediator mediator, ICurrentUserContext currentUserContext)
        {
            _requestsRepository = requestsRepository;
            _mediator = mediator;
            _currentUserContext = currentUserContext;
        }

        public async Task<SysResult<DashboardDTOModel>> Handle(GetDashboardQuery request, CancellationToken cancellationToken)
        {
            var clientName = "";
            var clientCreditAmount = "0";
            var clientCurrencyExpr = "";
            var exchangeRateForIIRReseller = "";
            // A client Id of 0 is treated as no linked client. The three fields below then fall
            // back to "-", "-" and an empty currency string.
            var client = await _mediator.Send(new GetClientByUserQuery { UserId = request.userId });
            clientName = (client.Id == 0 ? "-" : client.Name);
            // Credit uses thousands separators and two decimals, so 1234567.5 becomes 1,234,567.50
            // under a culture that uses comma and dot.
            clientCreditAmount = (client.Id == 0 ? "-" : client.CreditAmount.ToString("#,##0.00"));
            // For a linked client this reads as the currency symbol followed by its code in
            // parentheses.
            clientCurrencyExpr = (client.Id == 0 ? "" : client.Currency.Symbol + " (" + client.Currency.Code + ")");


            // The requests are materialised once and then counted several times in memory. With
            // client id 0, every request in the table is loaded.
            var requests = GetRequests(client.Id);

            // Besides the IssueSucceeded status, the issue-succeeded count also includes the raw
            // status ids 7, 8, 9 and 10.
            var item = new DashboardDTOModel
            {
                CurrGregorianDate = DateTime.UtcNow.ToLongDateString(),
                CurrSolarDate = DateTime.UtcNow.ToLocalDateLongFormatString(CalendarType.Solar, _currentUserContext.GetTimeZone()),
                ClientName = clientName,
                ClientCreditAmount = clientCreditAmount,
                ClientCurrencyExpr = clientCurrencyExpr,
                ExchangeRateForIIRReseller = exchangeRateForIIRReseller,
                ReserveSucceedCount = requests.Count(c => c.RequestStatusTypeId == (int)RequestStatusType.ReserveSucceeded),
                ReserveCancelledCount = requests.Count(c => c.RequestStatusTypeId == (int)RequestStatusType.ReserveCancelled),
                IssueSucceedCount = request.userGroup != UserGroup.Admin ? 0 : requests.Count(c => c.RequestStatusTypeId == (int)RequestStatusType.IssueSucceeded || c.RequestStatusTypeId == 7 || c.RequestStatusTypeId == 8 || c.RequestStatusTypeId == 9 || c.RequestStatusTypeId == 10),
                IssueQueuedCount = request.userGroup != UserGroup.Admin ? 0 : requests.Count(c => c.RequestStatusTypeId == (int)RequestStatusType.IssueQueued),
                IssueFailedCount = requests.Count(c => c.RequestStatusTypeId == (int)RequestStatusType.IssueFailed)
            };

            return new SysResult<DashboardDTOModel>()
            {
                IsSuccess = true,
                Message = SharedResources.InformationFetchedSuccessfully,
                Value = item,
            };

        }

        /// <summary>
        /// Returns requests that carry only Id, status id and registration time. A null or
        /// non-positive clientId leaves the query unfiltered, because a lifted comparison such as
        /// null &gt; 0 evaluates to false.
        /// </summary>
        private List<RequestsModel> GetRequests(int? clientId)
        {
            var queryable = _requestsRepository.SelectAllAsQuerable(c => c.RequestStatusType);
            if (clientId > 0)
            {
                queryable = queryable.Where(c => c.ClientId == clientId);
            }

            return queryable.Select(c => new RequestsModel()
            {
                Id = c.Id,
                RequestStatusTypeId = c.RequestStatusTypeId,
                RegDateTime = c.RegDateTime
            }).ToList();
        }

    }
}
