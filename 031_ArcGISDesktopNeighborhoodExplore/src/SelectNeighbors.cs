/*
 * A map tool that, on a point click, makes the clicked feature of the dock pane's current layer
 * the only selected one, asks that layer's parameters for its neighbors and draws them. OnUpdate
 * enables the tool only when the dock pane exists, is not hidden and has a current layer.
 * OnSketchCompleteAsync runs in this order: guard checks, then the feature lookup and selection on
 * the QueuedTask, then the id and centroid lookup, then loading neighbors into the pane's
 * Parameters, and finally either clearing the spider layer or drawing. Each early exit returns
 * false.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static ArcGIS.Desktop.NeighborhoodExplorer.NEUtilities;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    internal class SelectNeighbors : MapTool
    {
        public SelectNeighbors()
        {
            // A point sketch finishes on one click and passes its geometry, in screen coordinates,
            // to OnSketchCompleteAsync.
            IsSketchTool = true;
            SketchType = SketchGeometryType.Point;
            SketchOutputMode = SketchOutputMode.Screen;
        }

        protected override void OnUpdate()
        {
            NeighborhoodDockPaneViewModel nei = GetMainDockPanel();
            if (nei == null || nei.HideAll || nei.CurrentLayerWithNeighborhoodInfo == null)
            {                
                Enabled = false;
            }
            else
            {
                Enabled = true;
            }
            base.OnUpdate();
        }

        protected override Task OnToolActivateAsync(bool active)
        {
            return base.OnToolActivateAsync(active);
        }

        protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            // Only an active 2D map is handled; scenes and other map types exit here.
            if (MapView.Active == null || MapView.Active.Map?.MapType != ArcGIS.Core.CIM.MapType.Map)
                return false;
            NeighborhoodDockPaneViewModel nei = GetMainDockPanel();
            if (nei.CurrentLayerWithNeighborhoodInfo == null)
                return false;
            // A layer whose configuration is not applied gets the ConfigureToExplore error banner
            // and no lookup.
            if (!nei.CurrentLayerWithNeighborhoodInfo.IsApplied)
            {
                SetMessageBanner(nei.CurrentLayerWithNeighborhoodInfo, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error, LocalResources.NeighborhoodResources.ConfigureToExplore, true);
                return false;
            }


            MapMember toSelectInfo = null;
            // The map view query runs on the QueuedTask. GetOID then picks the object id from the
            // current layer among the returned features, and a result of -1 ends the click.
            var selectedSetParam = await QueuedTask.Run(() => { return MapView.Active.GetFeatures(geometry, true, false); });
            ILayerWithNeighborhoodInfo currentSelection = nei?.CurrentLayerWithNeighborhoodInfo;
            if (currentSelection == null) return false;
            if (nei != null && currentSelection != null)
            {
                toSelectInfo = NEUtilities.GetAuxiliarLayerInNEGroupLayer(nei.CurrentLayerWithNeighborhoodInfo);
            }
            ParametersViewModel parameters = (ParametersViewModel)nei.CurrentLayerWithNeighborhoodInfo;
            long oidSelected = NEUtilities.GetOID(selectedSetParam, currentSelection);
            if (oidSelected == -1) return false;

            await QueuedTask.Run(() =>
             {
                 Selection selection = ((BasicFeatureLayer)currentSelection.Layer).GetSelection();
                 if (selection != null)
                 {
                     // Existing ids are removed before the clicked one is added, so the layer ends
                     // with exactly one selected feature.
                     var ids = selection.GetObjectIDs();
                     if (ids.Count > 0)
                         selection.Remove(ids);
                     selection.Add(new List<long>() { oidSelected });
                     ((BasicFeatureLayer)currentSelection.Layer).SetSelection(selection);
                 }
             });



            var (id, centroid) = await parameters.GetMasterIdAndCentroid(oidSelected);
            // An id of -1 means no matching entry. The pane's selection data is reset and an error
            // banner is shown, while the map selection made above stays.
            if (id == -1)
            {
                nei.Parameters.SelectedNeighbor = null;
                nei.Parameters.SelectionData = new System.Collections.ObjectModel.ObservableCollection<Neighbor>();
                nei.Parameters.HighlightedNeighbor = null;
                nei.Parameters.SelectedTabIndex = 0;
                NEUtilities.SetMessageBanner(parameters, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error, LocalResources.NeighborhoodResources.LocalFeatureNotFound, true);

                return false;
            }

            // The layer returned by GetAuxiliarLayerInNEGroupLayer is hidden and its definition
            // query dropped before the new neighbors are drawn.
            if (toSelectInfo is FeatureLayer)
                await QueuedTask.Run(() => { ((FeatureLayer)toSelectInfo).SetVisibility(false); ((FeatureLayer)toSelectInfo).RemoveActiveDefinitionQuery(); });



            var neighbors = await parameters.GetNeighborsAsync(id);
            // The clicked feature becomes SelectedNeighbor, built from the centroid's first two
            // values as x and y.
            nei.Parameters.SelectedNeighbor = new Neighbor(id, oidSelected, new Coordinate2D(centroid[0], centroid[1]), 0, false, -1);
            nei.Parameters.SelectionData = neighbors;
            nei.Parameters.HighlightedNeighbor = null;
            nei.Parameters.SelectedTabIndex = 0;

            // With no neighbors, the spider layer is cleaned through the pane's connection and the
            // NoNeighbors banner is shown instead of drawing.
            if (neighbors.Count == 0)
            {
                System.Diagnostics.Trace.WriteLine("Empty selection (No Neighbors)");

                var connection = nei.GetConnection();
                await NEUtilities.CleanSpiderLayer(nei, connection);
                NEUtilities.SetMessageBanner(parameters, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error, LocalResources.NeighborhoodResources.NoNeighbors, true);
                return false;
            }

            NEUtilities.HideMessageBanner(parameters);
            // The tool's result is whatever DrawNeighborsToNeighborhoodLayer returns.
            return await NEUtilities.DrawNeighborsToNeighborhoodLayer(nei.CurrentLayerWithNeighborhoodInfo);
        }

    }
}
