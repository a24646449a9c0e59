using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  /// <summary>
  /// The advanced masking dialog's model as its tree items call it: the masked layer, its masking sources and the symbol layer
  /// names they share. No file holds the dialog's view or opens it.
  /// </summary>
  internal class SymbolLayerMaskingAdvancedViewModel : ViewModelBase
  {
    private readonly Layer _layer;
    private readonly List<MaskingSourceItemViewModel> _maskingSources;
    private readonly List<SymbolLayerNameWithLayerURI> _symbolLayerNames;

    public SymbolLayerMaskingAdvancedViewModel(Layer layer, IEnumerable<MaskingSourceItemViewModel> maskingSources, List<SymbolLayerNameWithLayerURI> symbolLayerNames)
    {
      _layer = layer;
      _maskingSources = maskingSources.ToList();
      _symbolLayerNames = symbolLayerNames;
    }

    /// <summary>Whether a symbol layer name's check box keeps its mixed state when the tree is refreshed.</summary>
    public bool PreserveIndeterminateCheckBoxState { get; set; }

    /// <summary>The masked layer's transparency, for the symbol previews.</summary>
    public double GetLayerTransparency() => _layer?.Transparency ?? 0.0;

    /// <summary>Checks or unchecks the symbol layer name in the masking sources of the layers given.</summary>
    public void UpdateSymbolLayerCheckedState(string symbolLayerName, List<string> layerURIs, bool isChecked)
    {
      var name = _symbolLayerNames.FirstOrDefault(n => n.SymbolLayerName == symbolLayerName);
      if (name == null)
        return;
      foreach (var source in _maskingSources.Where(s => layerURIs.Contains(s.LayerPath)))
        source.UpdateSymbolLayerCheckedStatus(name, isChecked);
    }
  }
}
