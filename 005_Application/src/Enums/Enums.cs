/*
 * Panel text direction, user groups numbered from 1 so that 0 names none, location kinds, and the
 * two calendars used for dates.
 */
namespace Application.Enums.Panel
{
    public enum LanguageDirection
    {
        Ltr,
        Rtl
    }

    public enum UserGroup
    {
        Admin = 1,
        Client = 2
    }

    public enum LocationType
    {
        City,
        Country
    }
}

namespace Application.Enums.Shared
{
    public enum CalendarType
    {
        Gregorian,
        Solar
    }
}
