/*
 * Opens the neighborhood explorer dock pane for the active map. Before showing the pane, it drops
 * any layer that belongs to a different map. When no layer is set, it loads the most recently
 * selected table-of-contents layer if that is a feature layer; otherwise it hides the pane's
 * content and resets the caption. The button is enabled only for an active view whose map is of
 * type Map.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NeighborhoodExplorer.LocalResources;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class OpenNeighborhoodExplorer : Button
  {
    protected override void OnClick()
    {
      FrameworkApplication.State.Activate("esri_neighborhoodSelected");
      FrameworkApplication.State.Activate("esri_core_MapPane");
      var neigh = FrameworkApplication.DockPaneManager.Find("esri_neighborhood_configuration");

      if (neigh != null)
      {
        NeighborhoodDockPaneViewModel pane = NEUtilities.GetMainDockPanel();
        if (pane != null)
        {
          if ((MapView.Active?.Map != null) && (pane.CurrentLayerWithNeighborhoodInfo != null))
          {
            if ((pane.CurrentLayerWithNeighborhoodInfo?.Layer?.Map != null) && 
                (pane.CurrentLayerWithNeighborhoodInfo.Layer.Map.URI != MapView.Active.Map.URI))
            {
              // Comparing map URIs finds a pane still tied to a layer from a map that is no longer
              // active. Clearing it lets the block below pick a layer from the active map.
              pane.CurrentLayerWithNeighborhoodInfo = null;
            }
          }
          if (pane.CurrentLayerWithNeighborhoodInfo == null)
          {
            var foo = NeighborhoodExplorerModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer;
            if (foo != null && foo is FeatureLayer flayer)
            {
              //Setup the pane fully if the pane was not opened before and a polygon layer has been selected in
              //the Map View.
              pane.AddLayerInCache(flayer);
            }
            else
            {
              pane.HideAll = true; ;
              pane.Caption = NeighborhoodResources.NeighborhoodExplorer;
            }
          }

          neigh.Activate();

          FrameworkApplication.ActivateTab("esri_neighborhood_viewTab");
        }
      }
    }

    protected override void OnUpdate()
    {
      if (MapView.Active == null)
      {
        this.Enabled = false;
      }
      else {
        var mapView = MapView.Active;
        // Other map types, such as scenes, leave the button disabled.
        if (mapView == null || mapView.Map?.MapType != MapType.Map)
        {
          this.Enabled = false;
        }
        else
        {
          Enabled = true;
        }
      }
      base.OnUpdate();
    }
  }
}
