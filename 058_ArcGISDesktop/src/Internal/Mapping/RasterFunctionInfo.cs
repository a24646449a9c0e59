using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// One raster function a raster layer or image service offers (an entry of its raster function
  /// infos: the function's name and description).
  /// </summary>
  public class RasterFunctionInfo
  {
    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>The rendering rule that applies the function, on the variable named, or on the whole raster when none is.</summary>
    public CIMRenderingRule ToRenderingRule(string variableName)
    {
      return new CIMRenderingRule { Name = Name, Description = Description, VariableName = variableName };
    }
  }
}
