/*
 * Offers Save As Web Layer only to signed-in users with a map view that is not a link chart.
 * OnPopup branches on what the table of contents holds. Selected layers must carry the pane's
 * all-same-feature-service state. Otherwise a selected data source must be a feature service that
 * is neither WFS nor knowledge graph. Each branch adds its own button, so one popup never shows
 * both entries.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Shows Save As Web Layer context menu
    /// </summary>
    internal class SaveWebLayerDynamicMenu : ArcGIS.Desktop.Framework.Contracts.DynamicMenu
    {
        public SaveWebLayerDynamicMenu()
        {
        }

        protected override void OnPopup()
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if (pane == null)
                return;
            if (!FrameworkApplication.State.Contains("esri_core_isSignedIn"))
                return;
            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;
            // LinkChart maps cannot be shared as web layer
            if (SharingModule.MappingInternal?.ActiveMapView?.Map.MapType == ArcGIS.Core.CIM.MapType.LinkChart)
                return;

            // Layers take precedence, so a selected data source is considered only when no layer
            // is selected.
            if (SharingModule.MappingInternal?.ActiveTOC?.SelectedLayers.Count > 0)
            {
                if (!pane.State.Contains("esri_mapping_AllSameFSLayersSelectedState"))
                    return;
                AddReference("esri_sharing_SaveWebFeatureLayerCXMUBtn");
            }
            else if (SharingModule.MappingInternal?.ActiveTOC?.SelectedDataSource != null)
            {
                if (!pane.State.Contains("esri_mapping_dataSourceSelectedIsFeatureServiceState"))
                    return;
                // Reaching this check means the source is a feature service, but WFS and knowledge
                // graph sources are still excluded.
                if (pane.State.Contains("esri_mapping_dataSourceSelectedIsWFSState") ||
                    pane.State.Contains("esri_mapping_dataSourceSelectedIsKnowledgeGraphState"))
                    return;
                AddReference("esri_sharing_SaveWebFeatureLayerDatasourceCXMUBtn");
            }
        }
    }
}
