/*
 * A point-sketch map tool that adds the neighbor under a clicked map point to the main dock
 * panel's current selection. When the sketch completes, it resolves the neighbor from the point
 * and skips it if its UniqueID is already in SelectionData. Otherwise it gives the neighbor a
 * default weight and passes it to the editing view model's AddOperation. The tool is enabled only
 * while the current layer with neighborhood information has a selected neighbor.
 */
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  internal class AddNeighbor : MapTool
  {
    public const string stateId = "esri_editing_addNeighbor";

    public AddNeighbor()
    {
      IsSketchTool = true;
      SketchType = SketchGeometryType.Point;
      SketchOutputMode = SketchOutputMode.Map;
    }

    protected override Task OnToolActivateAsync(bool active)
    {
      return base.OnToolActivateAsync(active);
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      return base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      var selectedNeigh = await NEUtilities.GetNeighborFromGeometry(geometry);
      if (selectedNeigh is null) return false;
      var neigh = NEUtilities.GetMainDockPanel();
      var panel = neigh?.Parameters;
      var currData = panel?.SelectionData;
      // Both the panel's Parameters and its SelectionData must exist; without either there is no
      // selection to add to.
      if (panel == null || currData == null) return false;
      // A click on a neighbor that is already selected returns true and changes nothing, so the
      // same UniqueID is never added twice.
      if (currData.Any(x => x.UniqueID == selectedNeigh.UniqueID))
        return true;
      // This is awaited first, so the weight is set before the neighbor reaches AddOperation.
      await panel.SetDefaultWeight(selectedNeigh);
      neigh.Parameters.EditingViewModel.AddOperation(selectedNeigh);
      return true;
    }
    protected override void OnUpdate()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      Enabled = mainDP != null && mainDP?.CurrentLayerWithNeighborhoodInfo?.SelectedNeighbor != null;
      base.OnUpdate();
    }
  }
}
