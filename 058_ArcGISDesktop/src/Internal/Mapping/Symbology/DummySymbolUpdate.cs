using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The owner of one symbol that a symbol view model edits on its own (no page holds it): each update
  /// hands the edited symbol to the setter it was given.
  /// </summary>
  public class DummySymbolUpdate<T> : ISymbolUpdate where T : CIMSymbol
  {
    private readonly Action<T> _setSymbol;

    public DummySymbolUpdate(Action<T> setSymbol)
    {
      _setSymbol = setSymbol;
    }

    public void DelayUpdateSymbols()
    {
    }

    public void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
    {
      if (symbols != null && symbols.Count > 0)
        _setSymbol?.Invoke(symbols[0]?.Symbol as T);
    }
  }
}
