using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// The layer kinds the pages' layer pickers (LayerListViewModel) list from the active map.
  /// </summary>
  internal class ActiveViewLayerListBuilder
  {
    public static bool IsFeatureLayer(Layer layer) => layer is FeatureLayer;

    public static bool IsPolygonFeatureLayer(Layer layer) => layer is FeatureLayer fl && fl.ShapeType == mitaDorType.mitaDorPolygon;

    public static bool IsRasterLayer(Layer layer) => layer is RasterLayer;

    public static bool IsMosaicLayer(Layer layer) => layer is MosaicLayer;

    public static bool IsImageServiceLayer(Layer layer) => layer is ImageServiceLayer;
  }
}
