using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The polygon symbol a page edits in place (the fill of a proportional symbol's marker, a callout's
  /// dart): Init hands it the symbol again after the page changed it, so bindings read it anew.
  /// </summary>
  public class PolygonSymbolViewModel : ViewModelBase
  {
    private CIMPolygonSymbol _symbol;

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
  }
}
