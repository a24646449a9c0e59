using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  /// <summary>One state of a surface layer renderer change: which renderer, its stored payload, the pane view shown and the symbols.</summary>
  internal class SurfaceLayerSymbolizerUpdateItem
  {
    public int SymbolizerIndex { get; set; }

    public ICIMPayload SymbolizerPayload { get; set; }

    /// <summary>"Advanced" or "Basic": the symbology pane view shown when the change was made.</summary>
    public string SymbologyDockPaneViewModelType { get; set; }

    public List<string> SymbolsXML { get; set; }
  }
}
