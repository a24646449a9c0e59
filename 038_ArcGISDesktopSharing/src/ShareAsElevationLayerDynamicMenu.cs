/*
 * Context menu that adds the share-as-elevation-layer button only for scene views. When there is
 * an active pane and an active map view, the button is referenced if the view is in global or
 * local scene mode. A 2D map view gets an empty menu.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShareAsElevationLayerDynamicMenu : DynamicMenu
    {
        public ShareAsElevationLayerDynamicMenu() : base() { }
        protected override void OnPopup()
        {
            if (FrameworkApplication.Panes.ActivePane == null)
                return;

            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;

            if (SharingModule.MappingInternal?.ActiveMapView.MapViewingMode == MapViewingMode.SceneGlobal ||
                SharingModule.MappingInternal?.ActiveMapView.MapViewingMode == MapViewingMode.SceneLocal)
                AddReference("esri_sharing_SharingElevationServicBtn");
        }
    }
}
