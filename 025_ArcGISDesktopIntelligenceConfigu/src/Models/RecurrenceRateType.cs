/*
 * Single-member enum; Rate is 1, so a default 0 names no member.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{

    public enum RecurrenceRateType
    {
        Rate = 1
    }
}
