using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// Map tool that picks where a new diagram goes: the polygon the user draws on the network map.
  /// While it is the current tool, a diagram made from trace locations (NetworkDiagramsModule.NewDiagram)
  /// is placed by the last polygon drawn.
  /// </summary>
  internal sealed class LocationPicker : MapTool
  {
    /// <summary>Whether the picker is the current tool.</summary>
    internal static bool Active { get; private set; }

    /// <summary>The polygon last drawn while the picker was current; null until one is drawn.</summary>
    internal static Polygon PolygonGeometry { get; private set; }

    public LocationPicker()
    {
      IsSketchTool = true;
      SketchType = SketchGeometryType.Polygon;
      SketchOutputMode = SketchOutputMode.Map;
    }

    protected override Task OnToolActivateAsync(bool hasMapViewChanged)
    {
      PolygonGeometry = null;
      Active = true;
      return base.OnToolActivateAsync(hasMapViewChanged);
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      Active = false;
      return base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      PolygonGeometry = geometry as Polygon;
      return Task.FromResult(PolygonGeometry != null);
    }
  }
}
