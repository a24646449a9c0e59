using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One symbol layer of the symbols being edited: its property editors change the layer in place and
  /// tell it, which passes the symbols on to their owner (delayed while an edit is under way).
  /// </summary>
  public class SymbolLayerViewModel : ReadOnlyViewModelBase
  {
    private readonly ISymbolUpdate _symbolUpdate;
    private readonly List<CIMSymbolReference> _symbols;
    private bool _is3DContext;

    public SymbolLayerViewModel(ISymbolUpdate symbolUpdate, List<CIMSymbolReference> symbols, CIMSymbolLayer layer, bool is3DContext)
    {
      _symbolUpdate = symbolUpdate;
      _symbols = symbols;
      Layer = layer;
      _is3DContext = is3DContext;
    }

    public CIMSymbolLayer Layer { get; }

    /// <summary>The symbols are drawn in a 3D view.</summary>
    public bool Is3DContext
    {
      get => _is3DContext;
      set => SetProperty(ref _is3DContext, value, () => Is3DContext);
    }

    /// <summary>False: an edit of the layer begins (the owner waits); true: the layer was changed.</summary>
    public void UpdateSymbolLayer(bool update)
    {
      if (update)
        _symbolUpdate?.UpdateSymbols(_symbols, this);
      else
        _symbolUpdate?.DelayUpdateSymbols();
    }

    public bool? UseRealWorldForSizes() => (_symbolUpdate as IUnitHandler)?.UseRealWorldForSizes();
  }
}
