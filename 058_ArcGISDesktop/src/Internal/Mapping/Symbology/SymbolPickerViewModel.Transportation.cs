using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbol picker as a page of a symbology pane (the network dataset layer's, the link chart's, the point
  /// cloud's): made for the pane's renderer target, it takes the layer and where the picked symbols go when the pane
  /// shows it.
  /// </summary>
  public partial class SymbolPickerViewModel : StyleItemPickerViewModelBase
  {
    /// <summary>The gallery choice of the last picker of the session, which the next one shown starts with.</summary>
    private static bool? _sessionShowGallery;

    public SymbolPickerViewModel(bool showGallery, Layer selectedLayer, ISymbolApply symbolApply, RendererTarget rendererTarget,
      List<string> symbolsXml, StyleItemSearchViewModel symbolSearch)
      : base(showGallery, selectedLayer, rendererTarget)
    {
      SymbolApply = symbolApply;
      SymbolsXml = symbolsXml;
      SymbolSearch = symbolSearch;
    }

    /// <summary>The page stands in the symbology dock pane (not in a dialog).</summary>
    public bool HostedBySymbologyDockPane { get; set; }

    /// <summary>Starts the page on the gallery choice of the session's last picker.</summary>
    public void ApplySessionSettings()
    {
      if (_sessionShowGallery.HasValue)
        ShowGallery = _sessionShowGallery.Value;
    }

    /// <summary>As InitAsync, with the gallery shown or not; the choice is kept for the session's next picker.</summary>
    public Task InitAsync(ISymbolApply symbolApply, ArcGIS.Core.CIM.MapViewingMode mapViewingMode, List<string> symbolsXml, bool showGallery)
    {
      ShowGallery = showGallery;
      _sessionShowGallery = showGallery;
      return InitAsync(symbolApply, mapViewingMode, symbolsXml);
    }
  }
}
