using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  public partial class SketchTool
  {
    /// <summary>The selection of the line layers only; with editableOnly, of the editable ones only.</summary>
    internal static Task<SelectionSetBuilder> FilterForLines(SelectionSetBuilder selection, bool editableOnly) =>
      Task.FromResult(Filter(selection, layer => EditUtil.GetShapeType(layer) == GeometryType.Polyline && (!editableOnly || EditUtil.IsEditable(layer))));

    /// <summary>The selection of the editable line and polygon layers only.</summary>
    internal static Task<SelectionSetBuilder> FilterForLinesAndPolys(SelectionSetBuilder selection) =>
      Task.FromResult(Filter(selection, layer =>
        (EditUtil.GetShapeType(layer) == GeometryType.Polyline || EditUtil.GetShapeType(layer) == GeometryType.Polygon) && EditUtil.IsEditable(layer)));

    private static SelectionSetBuilder Filter(SelectionSetBuilder selection, System.Func<Layer, bool> keep)
    {
      if (selection == null)
        return null;
      foreach (var member in selection.MapMembers.ToList())
      {
        if (!(member is Layer layer) || !keep(layer))
          selection.RemoveAll(member);
      }
      return selection;
    }

    /// <summary>The color the layer draws its selection in: its own where it has one, else the selection environment's.</summary>
    internal static Task<CIMColor> GetSelectionColor(Layer layer) => QueuedTask.Run(() =>
      (layer?.GetDefinition() as CIMBasicFeatureLayer)?.SelectionColor ?? SelectionEnvironment.DefaultColor);

    /// <summary>Flashes the features of the selection in the view.</summary>
    internal static Task FlashSelectedFeatures(SelectionSetBuilder selection, MapView mapView)
    {
      if (selection != null)
        mapView?.FlashFeature(selection.ToPublicSelectionSet());
      return Task.CompletedTask;
    }

    internal static Task FlashSelectedFeatures(SelectionSetBuilder selection, MapViewInternal mapView) =>
      FlashSelectedFeatures(selection, MappingModule.GetPublicMapView(mapView));
  }
}
