using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's representation page: features drawn by the representation rules of a
  /// representation class of their feature class.
  /// </summary>
  internal class RepresentationSymbolizerViewModel : SymbolizerViewModelBase
  {
    public RepresentationSymbolizerViewModel(FeatureLayer layer, string representationClassName = null, bool removeClustering = false)
      : base(layer, RendererTarget.Default)
    {
      RepresentationClassName = representationClassName;
      RemoveClustering = removeClustering;
    }

    /// <summary>The representation class the page draws the layer by; null for the layer's own.</summary>
    public string RepresentationClassName { get; }

    /// <summary>The renderer the page makes for the layer replaces the layer's clustering.</summary>
    public bool RemoveClustering { get; }
  }
}
