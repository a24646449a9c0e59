/*
 * A ribbon button that clears the neighbor selection in the main dock pane. It is enabled only
 * while the pane is shown and a neighbor is selected.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class ClearNeighbors : Button
  {
    protected override void OnClick()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      if (neigh != null)
      {
        neigh.ClearSelection(true);
      }
    }

    protected override void OnUpdate()
    {
      var neigh = NEUtilities.GetMainDockPanel();
      Enabled = neigh != null && !neigh.HideAll &&
                 neigh.Parameters?.SelectedNeighbor != null;
      base.OnUpdate();
    }
  }
}
