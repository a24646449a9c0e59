/*
 * Discards all pending neighborhood edits, then rebuilds what is displayed: statistics, the focal
 * feature's neighbor list, the highlight and the map layers. The button is enabled only when edits
 * were cached or neighbors changed during editing.
 */
using System.Diagnostics;

using ArcGIS.Desktop.Framework.Contracts;

using System.Collections.ObjectModel;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class DiscardAllEdits : Button
  {
    protected override async void OnClick()
    {
      var neigh = NEUtilities.GetMainDockPanel();
      var param = neigh?.Parameters;

      if (neigh == null || param == null )
      {
        return;
      }

      await param.DiscardAllEdits();

      // Statistics are refreshed only after the discard has completed, so they reflect the
      // restored neighborhood.
      await param.GetStatistics();

      if (param.SelectedNeighbor != null)
      {
        ObservableCollection<Neighbor> obs = await param.GetNeighborsAsync(param.SelectedNeighbor.UniqueID);
        param.SelectionData = obs;

        param.HighlightedNeighbor = null;

        // When the restored focal feature has no neighbors, the spider layer is cleaned so that
        // stale connections are not left drawn.
        if (obs.Count == 0)
        {
          Trace.WriteLine("Empty selection (No Neighbors)");
          MemoryConnectionProperties connection = neigh.GetConnection();
          await NEUtilities.CleanSpiderLayer(neigh, connection);
        }

        await NEUtilities.DrawNeighborsToNeighborhoodLayer(neigh.CurrentLayerWithNeighborhoodInfo);
      }
    }

    protected override void OnUpdate()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      EditingViewModel ev = neigh?.Parameters?.EditingViewModel;

      if (neigh == null || neigh.HideAll || ev == null)
      {
        Enabled = false;
      }
      else
      {
        Enabled = ev.EditsHaveBeenCached || ev.NeighborsHaveChangedDuringEdit();
      }
      base.OnUpdate();
    }
  }
}
