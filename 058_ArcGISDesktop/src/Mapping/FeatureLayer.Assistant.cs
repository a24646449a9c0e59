using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The renderer facts the feature visualization assistant reads off the layer.</summary>
  public partial class FeatureLayer
  {
    /// <summary>The type of the layer's renderer.</summary>
    public FeatureRendererType RendererType => GetRendererType();

    private bool DrawsPoints(RendererTarget target) => GetShapeType(target) is mitaDorType.mitaDorPoint or mitaDorType.mitaDorMultipoint;

    /// <summary>What a size visual variable sizes: the outlines of polygons; the symbol itself (null) otherwise.</summary>
    public string GetSizeVisualVariableTarget(RendererTarget target) => GetShapeType(target) == mitaDorType.mitaDorPolygon ? "outline" : null;

    /// <summary>The smallest symbol size a new size visual variable takes: marker sizes for points, line widths otherwise.</summary>
    public double GetSizeVisualVariableDefaultMinimumSymbolSize(RendererTarget target, bool realWorldUnits) => DrawsPoints(target) ? 4.0 : 1.0;

    /// <summary>The largest symbol size a new size visual variable takes: marker sizes for points, line widths otherwise.</summary>
    public double GetSizeVisualVariableDefaultMaximumSymbolSize(RendererTarget target, bool realWorldUnits) => DrawsPoints(target) ? 18.0 : 6.0;
  }
}
