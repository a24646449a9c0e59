using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// What the property pages of a raster type share: the raster type, the data sources it is set
  /// up for and its properties. The pages edit the properties in place and say so through
  /// PropertiesModified, so the one who opened them knows to hand the properties back.
  /// </summary>
  internal class RasterTypePropertiesManager
  {
    private readonly INativePropertySet _properties;

    public RasterTypePropertiesManager(string rasterTypeName, INativePropertySet properties, string dataSourcePaths)
    {
      RasterTypeName = rasterTypeName;
      _properties = properties;
      DataSourcePaths = dataSourcePaths;
    }

    public string RasterTypeName { get; }

    /// <summary>The data source paths, separated as the raster type takes them.</summary>
    public string DataSourcePaths { get; }

    public bool PropertiesModified { get; set; }

    public INativePropertySet GetRasterTypeProperties() => _properties;
  }
}
