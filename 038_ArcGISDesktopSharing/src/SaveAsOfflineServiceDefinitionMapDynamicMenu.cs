/*
 * Adds the map-level offline service definition group button whenever a pane is active and the
 * active map view shows something other than a link chart. Unlike the layer menu, it ignores the
 * table of contents selection.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Shows Save As Offline Service Definition context menu
    /// </summary>
    internal class SaveAsOfflineServiceDefinitionMapDynamicMenu : ArcGIS.Desktop.Framework.Contracts.DynamicMenu
    {
        public SaveAsOfflineServiceDefinitionMapDynamicMenu()
        {
        }

        protected override void OnPopup()
        {
            if (FrameworkApplication.Panes.ActivePane == null)
                return;
            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;
            if (SharingModule.MappingInternal?.ActiveMapView?.Map.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
                return;
            AddReference("esri_sharing_StageAsOfflineSDGroupBtn");
        }
    }
}
