using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// One property of a task shown in a list; its values notify the list when they change.
    /// </summary>
    public class TaskPropertyItem : PropertyChangedBase
    {
    }
}
