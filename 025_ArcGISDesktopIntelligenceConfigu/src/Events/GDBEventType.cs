/*
 * Kinds of GDB event, numbered from 0, so Create is the default.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Events
{
    public enum GDBEventType
    {
        Create = 0,
        Delete,
        Change
    }
}
