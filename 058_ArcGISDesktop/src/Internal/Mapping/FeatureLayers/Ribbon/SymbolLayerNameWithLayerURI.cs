using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  /// <summary>A symbol layer name of the masking dialog with the URIs of the layers whose symbols have a symbol layer of that name.</summary>
  internal class SymbolLayerNameWithLayerURI
  {
    public string SymbolLayerName { get; set; }

    public List<string> LayerURIs { get; set; } = new List<string>();
  }
}
