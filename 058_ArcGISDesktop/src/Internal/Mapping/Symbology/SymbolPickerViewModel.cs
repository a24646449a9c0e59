using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's symbol picker page. This piece holds its style search, which the style item
  /// picker dialog invalidates when it closes; the rest of the page stands in no file yet.
  /// </summary>
  public partial class SymbolPickerViewModel
  {
    public StyleItemSearchViewModel SymbolSearch { get; protected set; }

    /// <summary>Where the picked symbols go back to, the viewing mode they are shown for, and the symbols (XML) the page starts with.</summary>
    public ISymbolApply SymbolApply { get; private set; }
    public ArcGIS.Core.CIM.MapViewingMode MapViewingMode { get; private set; }
    public List<string> SymbolsXml { get; private set; }

    public Task InitAsync(ISymbolApply symbolApply, ArcGIS.Core.CIM.MapViewingMode mapViewingMode, List<string> symbolsXml)
    {
      SymbolApply = symbolApply;
      MapViewingMode = mapViewingMode;
      SymbolsXml = symbolsXml;
      return Task.CompletedTask;
    }

    /// <summary>Runs the page's style search.</summary>
    public Task InitializeAsync() => SymbolSearch?.InitializeAsync() ?? Task.CompletedTask;
  }
}
