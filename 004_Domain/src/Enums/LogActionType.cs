/*
 * Booking step names, written into request logs exactly as spelled, in lowercase, through
 * ToString.
 */
namespace Domain.Enums;

public enum LogActionType
{
    reserve,
    checkout,
    getbasket
}
