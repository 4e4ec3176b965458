using System.Globalization;
using Application.Enums.Shared;

namespace Application.Extentions.Shared;

public static class DateTimeExtension
{
    public static long ToUnixDateTime(this DateTime dateTime)
    {
        return new DateTimeOffset(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc)).ToUnixTimeSeconds();
    }

    /// <summary>
    /// The UTC time in the given time zone, as a long date: "Monday 23 Azar 1405" in the solar
    /// calendar, or the Gregorian date.
    /// </summary>
    public static string ToLocalDateLongFormatString(this DateTime utcDateTime, CalendarType calendarType, string timeZoneId)
    {
        var local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc), TimeZoneInfo.FindSystemTimeZoneById(timeZoneId));
        if (calendarType == CalendarType.Gregorian)
        {
            return local.ToString("dddd d MMMM yyyy", CultureInfo.InvariantCulture);
        }

        var calendar = new PersianCalendar();
        string[] months = { "Farvardin", "Ordibehesht", "Khordad", "Tir", "Mordad", "Shahrivar", "Mehr", "Aban", "Azar", "Dey", "Bahman", "Esfand" };
        return $"{local.DayOfWeek} {calendar.GetDayOfMonth(local)} {months[calendar.GetMonth(local) - 1]} {calendar.GetYear(local)}";
    }
}
