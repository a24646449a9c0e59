/*
 * Adds the Overwrite Web Layer entry to the context menu at popup time. OnPopup runs a chain of
 * early returns over the active pane, the active map view and the table of contents selection. The
 * button reference is added only when every check passes.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Shows Overwrite Web Layer context menu
    /// </summary>
    internal class OverwriteWebLayerDynamicMenu : ArcGIS.Desktop.Framework.Contracts.DynamicMenu
    {
        public OverwriteWebLayerDynamicMenu()
        {
        }

        protected override void OnPopup()
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane == null)
                return;
            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;
            // Link chart maps get no entry.
            if (SharingModule.MappingInternal?.ActiveMapView?.Map.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
                return;
            if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 0)
            {
                // Check if this is the Knowledge Graph layer
                if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1 && SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0] is ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer)
                    return;
                // A selection that the pane marks as all from one feature service, hosted or not,
                // gets no entry.
                if (pane.State.Contains("esri_mapping_AllSameHostedFSLayersSelectedState") || pane.State.Contains("esri_mapping_AllSameFSLayersSelectedState"))
                    return;
                AddReference("esri_sharing_OverwriteWebLayerCXMUBtn");
            }
        }
    }
}
