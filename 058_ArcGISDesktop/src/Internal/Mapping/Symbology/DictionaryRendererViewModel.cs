using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's dictionary page: features drawn by the rules of a dictionary style from their attributes.
  /// </summary>
  internal class DictionaryRendererViewModel : SymbolizerViewModelBase
  {
    public DictionaryRendererViewModel(FeatureLayer layer, RendererTarget rendererTarget, bool removeClustering = false)
      : base(layer, rendererTarget)
    {
      RemoveClustering = removeClustering;
    }

    /// <summary>The renderer the page makes for the layer replaces the layer's clustering.</summary>
    public bool RemoveClustering { get; }
  }
}
