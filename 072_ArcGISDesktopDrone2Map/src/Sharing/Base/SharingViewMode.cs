/*
 * Two sharing view modes; Details is 0 and therefore the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    internal enum SharingViewMode
    {
        Details,
        Properties
    }
}
