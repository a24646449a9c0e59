using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The polygon symbol a page edits in place (the fill of a proportional symbol's marker, a callout's
  /// dart): Init hands it the symbol again after the page changed it, so bindings read it anew. Given
  /// the symbols of several items (a callout's background), it edits them together.
  /// </summary>
  public class PolygonSymbolViewModel : MultiSymbolViewModel<CIMPolygonSymbol>
  {
    public PolygonSymbolViewModel() : this(null, null)
    {
    }

    public PolygonSymbolViewModel(StyleItemPickerViewModelBase styleItemPickerVM, string label) : base(styleItemPickerVM, StyleItemType.PolygonSymbol)
    {
      Label = label;
      MoreString = SymbolRes.MorePolygonSymbols;
      FormatString = SymbolRes.FormatPolygonSymbolMenuItem;
      ChooseString = SymbolRes.ChoosePolygonSymbol;
      NoSymbolString = SymbolRes.NoPolygonSymbolString;
      SymbolsString = SymbolRes.PolygonSymbolsString;
    }

    public CIMPolygonSymbol Symbol
    {
      get => _symbol;
      private set => SetProperty(ref _symbol, value);
    }

    public Task Init(CIMPolygonSymbol symbol)
    {
      _symbol = symbol;
      NotifyPropertyChanged(nameof(Symbol));
      return Task.CompletedTask;
    }

    /// <summary>The symbol the items share, or the mixed symbol when they differ.</summary>
    public override async Task Init(ISymbolUpdate symbolUpdate, List<CIMSymbolReference> symbols)
    {
      _symbolUpdate = symbolUpdate;
      _symbols = symbols;
      _symbol = null;
      if (symbols != null)
      {
        bool first = true;
        foreach (var symbolRef in symbols)
        {
          var polygonSymbol = symbolRef?.Symbol as CIMPolygonSymbol;
          if (first)
          {
            _symbol = polygonSymbol;
            first = false;
          }
          else if (IsNotMixedSymbol && !await SymbolAreEqualAsync(_symbol, polygonSymbol))
            _symbol = _mixedSymbol;
        }
      }
      NotifyPropertyChanged(nameof(Symbol));
      NotifyPropertyChanged(nameof(IsSymbolNull));
      NotifyPropertyChanged(nameof(IsNotMixedSymbol));
      NotifyPropertyChanged(nameof(IsColorEnabled));
      await UpdatePreviewImage();
    }

    /// <summary>An opaque white fill with the default outline.</summary>
    internal override Task<CIMPolygonSymbol> DefaultSymbol() =>
      Task.FromResult(SymbolUtil.DefaultPolygonSymbol(CIMColor.CreateRGBColor(255, 255, 255, 100)));
  }
}
