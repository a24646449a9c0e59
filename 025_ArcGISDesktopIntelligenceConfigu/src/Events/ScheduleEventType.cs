/*
 * Kinds of schedule event; numbering starts at 1, so zero matches none.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    public enum ScheduleEventType
    {
        EnabledChanged = 1,
        CreateNewRecurrence,
        RecurrenceCreated,
        Change
    }
}
