/*
 * Kinds of condition event; Add starts at 1, so zero names none.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    public enum ConditionEventType
    {
        Add = 1,
        Change,
        Delete,
        Run,
        RunAll,
        Cancel
    }
}
