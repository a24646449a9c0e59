using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The base of the part's map tools: a point sketch in map coordinates, the tool's name (the
  /// messages it shows are captioned with it) and the part's extension, whose network and routes
  /// the tools read and set.
  /// </summary>
  internal abstract class BaseMapTool : MapTool
  {
    protected BaseMapTool()
    {
      IsSketchTool = true;
      SketchType = SketchGeometryType.Point;
      SketchOutputMode = SketchOutputMode.Map;
    }

    protected string ToolName { get; set; }

    protected LocationReferencingExtension LrExtension => LocationReferencingModule.LocationReferencing.LRExtension;
  }
}
