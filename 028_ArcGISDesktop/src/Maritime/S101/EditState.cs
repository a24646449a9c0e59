/*
 * Enumerates edit states; Null is first, so it is the default value.
 */
using ArcGIS.Desktop.Maritime.ViewModels;

namespace ArcGIS.Desktop.Maritime.S101
{
    public enum EditState { Null, Clean, New, Modified, Deleted }
}
