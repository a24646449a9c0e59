/*
 * Exposes a geoprocessing sidebar label as a static resource string, with the interface member
 * forwarding so instance and static reads agree.
 */
namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
    internal class GeoprocessingHistorySidebarLabel : ISidebarLabel
    {
        string ISidebarLabel.SidebarLabel
        {
            get { return SidebarLabel; }
        }

        public static string SidebarLabel
        {
            get { return Desktop.Internal.Metadata.Properties.Resources.CFG_LBL_GEOPROCESSING; }
        }
    }
}
