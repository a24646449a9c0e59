using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The page's symbols as its property view models edit them; applied only when the page applies them.</summary>
  public partial class SymbolPickerViewModel : ISymbolUpdate
  {
    /// <summary>Nothing to hold back: the page hands its symbols on only in ApplySymbols.</summary>
    public void DelayUpdateSymbols()
    {
    }

    public void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
    {
      SymbolsXml = symbols?.Select(s => s?.ToXml()).ToList();
      HasPendingEdits = true;
    }
  }
}
