/*
 * Runs the shared zoom routine only when the current layer has a selected neighbor and its
 * neighborhood has been applied. OnUpdate enables the button under the same conditions and also
 * requires that the pane is not hidden.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class ZoomToNeighbors : Button
  {
    protected override void OnClick()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();

      if (neigh != null)
      {
        if (neigh?.CurrentLayerWithNeighborhoodInfo != null)
        {
          if (neigh?.CurrentLayerWithNeighborhoodInfo?.SelectedNeighbor != null)
          {
            if (neigh.CurrentLayerWithNeighborhoodInfo.IsApplied)
              NEUtilities.ZoomTo();
          }
        }
      }
    }

    protected override void OnUpdate()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();

      Enabled = neigh != null && !neigh.HideAll &&
                neigh?.CurrentLayerWithNeighborhoodInfo?.SelectedNeighbor != null &&
                  neigh.CurrentLayerWithNeighborhoodInfo.IsApplied;

      base.OnUpdate();
    }
  }
}
