namespace ArcGIS.Desktop.Core.Geoprocessing
{
  /// <summary>
  /// The values of the make raster layer tool, declared in the tool's order; Geoprocessing.MakeValueArray(param, true)
  /// makes them the tool's values.
  /// </summary>
  public class MakeRasterLayerParamEx
  {
    /// <summary>The raster: a path, a layer or a data connection's XML.</summary>
    public object InRaster { get; set; }

    /// <summary>The name of the layer made.</summary>
    public string OutputName { get; set; }

    /// <summary>The group layer or layers the layer is made in; empty for the map's top level.</summary>
    public object OutGroupLayer { get; set; }

    /// <summary>The kind of layer made, for example "RasterLayer".</summary>
    public string LayerType { get; set; }
  }
}
