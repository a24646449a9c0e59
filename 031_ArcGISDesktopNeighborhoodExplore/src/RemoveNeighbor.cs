/*
 * A point-sketch map tool that removes the neighbor under a clicked map point by passing it to the
 * editing view model's RemoveOperation. The neighbor is resolved from the sketch point, and
 * nothing happens when no neighbor is found or the panel has no SelectionData. The tool is enabled
 * only while the selection is non-empty and a selected neighbor exists.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class RemoveNeighbor : MapTool
  {
    public const string stateId = "esri_editing_removeNeighbor";

    public RemoveNeighbor()
    {
      this.IsSketchTool = true;
      this.SketchType = SketchGeometryType.Point;
      this.SketchOutputMode = SketchOutputMode.Map;
    }

    protected override Task OnToolActivateAsync(bool active)
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      return base.OnToolActivateAsync(active);
    }

    protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      var currNeigh = await NEUtilities.GetNeighborFromGeometry(geometry);
      if (currNeigh is null)
        return false;
      var mainDP = NEUtilities.GetMainDockPanel();
      if (mainDP?.Parameters?.SelectionData == null) return false;
      // Unlike the add tool, this does not check that the neighbor is in SelectionData; any
      // resolved neighbor goes to RemoveOperation.
      mainDP.Parameters.EditingViewModel.RemoveOperation(currNeigh);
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
