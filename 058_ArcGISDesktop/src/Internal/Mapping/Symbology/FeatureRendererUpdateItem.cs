using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One side (undo or redo) of a renderer change that a symbology page puts on the undo stack: the
  /// renderer and the layer's drawing, grouping, masking and sort settings as they were or become,
  /// and the identifier of the page that made the change.
  /// </summary>
  internal class FeatureRendererUpdateItem
  {
    public FeatureRendererUpdateItem(string identifier)
    {
      Identifier = identifier;
    }

    public string Identifier { get; }

    public ICIMPayload SymbolizerPayload { get; set; }

    /// <summary>
    /// The kind of symbology pane page the renderer is shown on ("Basic" for the renderer pages).
    /// </summary>
    public string SymbologyDockPaneViewModelType { get; set; }

    public FeatureRendererType RendererType { get; set; }

    public List<string> SymbolsXML { get; set; }

    public ICIMPayload SymbolLayerDrawingPayload { get; set; }

    public ICIMPayload GroupLayerPayload { get; set; }

    public ICIMPayload SymbolLayerMaskingPayload { get; set; }

    public string FeatureSortInfosXML { get; set; }
  }
}
