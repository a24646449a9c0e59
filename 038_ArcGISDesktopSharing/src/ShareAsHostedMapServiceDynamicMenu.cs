/*
 * Adds the Share As Hosted Map Image Layer entry only for a user signed in to a portal, with an
 * active 2D map that is not a link chart. Selected layers take precedence over a selected data
 * source. Layers must all belong to the same hosted feature service, and a data source must itself
 * be a hosted feature service. Each case adds its own button.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Shows Share as Hosted map image layer context menu
    /// </summary>
    internal class ShareAsHostedMapServiceDynamicMenu : ArcGIS.Desktop.Framework.Contracts.DynamicMenu
    {
        public ShareAsHostedMapServiceDynamicMenu()
        {
        }

        protected override void OnPopup()
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane == null)
                return;
            // Both states are required, so being signed in without the portal state returns early.
            if (!FrameworkApplication.State.Contains("esri_core_isSignedIn") || !FrameworkApplication.State.Contains("esri_core_isPortal"))
                return;
            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;

            // 3D scenes can't be shared as hosted map services.
            if (SharingModule.MappingInternal?.ActiveMapView?.MapViewingMode != ArcGIS.Core.CIM.MapViewingMode.Map)
                return;

            // LinkChart maps cannot be shared as Hosted Map Image Layer
            if (SharingModule.MappingInternal?.ActiveMapView?.Map.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
                return;

            if (SharingModule.MappingInternal?.ActiveTOC?.SelectedLayers.Count > 0)
            {
                if (!pane.State.Contains("esri_mapping_AllSameHostedFSLayersSelectedState"))
                    return;
                AddReference("esri_sharing_SharingAsHostedMapImageLayerCXMUBtn");
            }
            else if (SharingModule.MappingInternal?.ActiveTOC?.SelectedDataSource != null)
            {
                if (!pane.State.Contains("esri_mapping_dataSourceSelectedIsHostedFeatureServiceState"))
                    return;
                AddReference("esri_sharing_SharingAsHostedMapImageLayerDatasourceCXMUBtn");
            }
        }
    }
}
