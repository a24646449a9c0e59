/*
 * Two small enumerations that classify network queries by what they target and by which time
 * component they use.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
    internal enum NetworkQueryCategory
    {
        None = 0,
        Elements = 1,
        Locations = 2,
    }

    internal enum NetworkQueryTemporalComponent
    {
        DayOfWeek = 0,
        CalendarDate,
        TimeOfDay,
        TimeReferenceUsage,
    }
}
