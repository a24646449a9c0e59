using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A new raster layer of a raster's item, URI or data connection, drawn with the colorizer of the definition when one is given.</summary>
  public class RasterLayerCreationParams : LayerCreationParams
  {
    public RasterLayerCreationParams(Uri uri) : base(uri) { }

    public RasterLayerCreationParams(Item item) : base(item) { }

    public RasterLayerCreationParams(CIMDataConnection dataConnection) : base(dataConnection) { }

    /// <summary>The colorizer the new layer draws with; null leaves the engine's.</summary>
    public RasterColorizerDefinition ColorizerDefinition { get; set; }
  }
}
