using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A layer that holds both images and the features that catalog them: an image service layer
  /// (which is both), or a mosaic layer (a composite of a footprint feature layer and an image
  /// sublayer).
  /// </summary>
  public class HybridLayerWrapper
  {
    public HybridLayerWrapper(Layer layer)
    {
      TheLayer = layer;
      switch (layer)
      {
        case ImageServiceLayer imageServiceLayer:
          FeatureLayer = imageServiceLayer;
          ImageLayer = imageServiceLayer;
          break;
        case CompositeLayer mosaic:
          FeatureLayer = mosaic.Layers.OfType<FeatureLayer>().FirstOrDefault();
          ImageLayer = mosaic.Layers.OfType<ImageMosaicSubLayer>().FirstOrDefault();
          break;
      }
    }

    /// <summary>The wrapped layer.</summary>
    public Layer TheLayer { get; }

    /// <summary>The layer of the catalog features: a feature layer, or the image service layer itself.</summary>
    public Layer FeatureLayer { get; }

    /// <summary>The layer that draws the images.</summary>
    public Layer ImageLayer { get; }

    /// <summary>
    /// Whether any catalog feature is selected in the map; null where the map's selection does not
    /// tell (an image service layer keeps its own catalog selection).
    /// </summary>
    public bool? HasSelection =>
      FeatureLayer is FeatureLayer featureLayer && featureLayer.Map != null
        ? featureLayer.Map.GetSelection().Contains(featureLayer)
        : null;
  }
}
