/*
 * Adds the Share As Web Layer entry when a map view that is not a link chart is active and at
 * least one layer is selected. It is skipped when the selection is a single knowledge graph layer
 * or is all from one feature service, hosted or not. The checks match those of the overwrite and
 * offline service definition menus.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Shows Share as Web Layer context menu
    /// </summary>
    internal class ShareAsWebLayerDynamicMenu : ArcGIS.Desktop.Framework.Contracts.DynamicMenu
    {
        public ShareAsWebLayerDynamicMenu()
        {
        }

        protected override void OnPopup()
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane == null)
                return;
            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;

            // LinkChart maps cannot be shared as Web Layer
            if (SharingModule.MappingInternal?.ActiveMapView?.Map.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
                return;

            if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 0)
            {
                // Only a lone knowledge graph layer is excluded; mixed with other layers, it
                // passes this check.
                if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1 && SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0] is ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer)
                    return;
                if (pane.State.Contains("esri_mapping_AllSameHostedFSLayersSelectedState") || pane.State.Contains("esri_mapping_AllSameFSLayersSelectedState"))
                    return;
                AddReference("esri_sharing_SharingAsWebLayerCXMUBtn");
            }
        }
    }
}
