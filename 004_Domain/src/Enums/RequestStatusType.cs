namespace Domain.Enums;

/// <summary>
/// The rows of RequestStatusTypes, with the numbers the dashboard counts.
/// </summary>
public enum RequestStatusType
{
    ReserveSucceeded = 1,
    ReserveCancelled = 2,
    ReservePriceChanged = 3,
    IssueQueued = 4,
    IssueSucceeded = 5,
    IssueFailed = 6
}
