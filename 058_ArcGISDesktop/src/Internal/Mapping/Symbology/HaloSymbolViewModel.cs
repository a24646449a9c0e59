using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The halo of the selected point symbols, edited together: the halos are read from the point
  /// symbols and each edit puts them back into their point symbols before the owner takes these.
  /// </summary>
  public class HaloSymbolViewModel : PolygonSymbolViewModel
  {
    private List<CIMSymbolReference> _pointSymbols;

    public HaloSymbolViewModel(StyleItemPickerViewModelBase styleItemPickerVM, string label, int unitPECode)
      : base(styleItemPickerVM, label)
    {
    }

    /// <summary>The point symbols may have no halo.</summary>
    public bool IsNullable { get; set; }

    public Task InitHalo(ISymbolUpdate symbolUpdate, List<CIMSymbolReference> pointSymbols)
    {
      _pointSymbols = pointSymbols;
      var halos = pointSymbols?.Select(r => new CIMSymbolReference { Symbol = (r?.Symbol as CIMPointSymbol)?.HaloSymbol }).ToList();
      return Init(symbolUpdate, halos);
    }

    public override void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
    {
      _symbols = symbols;
      if (_pointSymbols == null || symbols == null || symbols.Count != _pointSymbols.Count)
        return;
      for (int i = 0; i < symbols.Count; i++)
      {
        if (_pointSymbols[i]?.Symbol is CIMPointSymbol pointSymbol)
          pointSymbol.HaloSymbol = symbols[i]?.Symbol as CIMPolygonSymbol;
      }
      _symbolUpdate?.UpdateSymbols(_pointSymbols, this);
    }
  }
}
