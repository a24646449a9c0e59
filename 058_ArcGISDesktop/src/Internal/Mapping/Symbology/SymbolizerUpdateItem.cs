using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One side (undo or redo) of a renderer change that a symbology page puts on the undo stack: the
  /// renderer as XML, the symbols the change touched and the kind of page it was made on.
  /// </summary>
  internal class SymbolizerUpdateItem
  {
    public SymbolizerUpdateItem(string symbologyDockPaneViewModelType)
    {
      SymbologyDockPaneViewModelType = symbologyDockPaneViewModelType;
    }

    public string SymbolizerXML { get; set; }

    public List<string> SymbolsXML { get; set; }

    /// <summary>"Advanced" or "Basic": the symbology pane page shown when the change was made.</summary>
    public string SymbologyDockPaneViewModelType { get; set; }
  }
}
