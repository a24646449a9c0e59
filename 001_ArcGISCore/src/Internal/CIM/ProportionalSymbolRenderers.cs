using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>A renderer that draws classed values as symbols of proportional size.</summary>
  public class ProportionalSymbolRenderer : CIMRenderer
  {
    public ClassificationMethod ClassificationMethod { get; set; }
    public int BreakCount { get; set; }
    public bool UseClassMinMaxSymbolSize { get; set; }
    public double MinSymbolSize { get; set; }
    public double MaxSymbolSize { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
  }

  /// <summary>A proportional symbol renderer whose sizes follow the (normalized) values without classes.</summary>
  public class UnclassedProportionalRenderer : CIMRenderer
  {
    public ClassificationMethod ClassificationMethod { get; set; }
    public int BreakCount { get; set; }
    public string Normalization { get; set; }
    public bool UseClassMinMaxSymbolSize { get; set; }
    public double MinSymbolSize { get; set; }
    public double MaxSymbolSize { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
  }

  /// <summary>A proportional symbol renderer that draws two variables on a bivariate colour grid.</summary>
  public class BivariateProportionalRenderer : CIMRenderer
  {
    public ClassificationMethod ClassificationMethod { get; set; }
    public BABoundaryMode BoundaryMode { get; set; }
    public BivariateGridLegendOrientationType Orientation { get; set; }
    public bool UseClassMinMaxSymbolSize { get; set; }
    public double MinSymbolSize { get; set; }
    public double MaxSymbolSize { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
  }
}
