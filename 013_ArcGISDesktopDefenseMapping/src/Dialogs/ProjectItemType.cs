/*
 * Three project item kinds, taking the default values 0, 1 and 2.
 */
namespace ArcGIS.Desktop.DefenseMapping.Dialogs
{
    internal enum ProjectItemType
    {
        layout,
        map,
        style
    }
}
