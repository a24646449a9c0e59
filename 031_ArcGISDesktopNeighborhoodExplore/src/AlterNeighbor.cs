/*
 * A point-sketch map tool that marks one of the already selected neighbors as the highlighted one.
 * When the sketch completes, it resolves the neighbor at the clicked point. Only if that
 * neighbor's UniqueID matches an entry in the panel's SelectionData does it set that entry as
 * HighlightedNeighbor. The tool is enabled only while the selection is non-empty and a selected
 * neighbor exists.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class AlterNeighbor : MapTool
  {
    public AlterNeighbor()
    {
      this.IsSketchTool = true;
      this.SketchType = SketchGeometryType.Point;
      this.SketchOutputMode = SketchOutputMode.Map;
    }

    protected override Task OnToolActivateAsync(bool active)
    {
      return base.OnToolActivateAsync(active);
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      return base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    protected async override Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      var selectedNeigh = await NEUtilities.GetNeighborFromGeometry(geometry);
      if (selectedNeigh is null)
        return false;
      var neigh = NEUtilities.GetMainDockPanel();
      var currData = neigh?.Parameters?.SelectionData;
      if (currData == null)
        return false;
      var fn = currData.FirstOrDefault(x => x.UniqueID == selectedNeigh.UniqueID); // checks if neighbor exists in current list
      // A click on a neighbor outside the current selection returns true but leaves the highlight
      // as it was.
      if(fn == null) { return true; }
      // The list's own entry is assigned, not the freshly resolved object, so the highlight refers
      // to an instance held in SelectionData.
      neigh.Parameters.HighlightedNeighbor = fn;
      return true;
    }
    protected override void OnUpdate()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      Enabled = mainDP != null && mainDP.Parameters.SelectionData.Count > 0 && mainDP.Parameters.SelectedNeighbor != null;
      base.OnUpdate();
    }
  }
}
