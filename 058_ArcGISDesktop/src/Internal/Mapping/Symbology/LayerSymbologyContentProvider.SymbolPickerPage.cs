using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider
  {
    /// <summary>
    /// Shows the symbol picker as a page of the pane for a page's symbols (the surface symbolizers' form): the symbol
    /// chosen goes back to the page (when it applies symbols). The picker searches the styles for the symbols' own kind of items.
    /// </summary>
    public async Task ShowSymbolPickerPage(SymbolizerViewModelBase page, StyleItemType styleItemType, MapViewingMode viewingMode, List<string> symbolsXML)
    {
      var symbolApply = page as ISymbolApply;
      var picker = new SymbolPickerViewModel(false, SelectedLayer, symbolApply, SelectedRendererTarget, symbolsXML, new StyleItemSearchViewModel(styleItemType, null, null))
      {
        HostedBySymbologyDockPane = true,
      };
      _pageNavigator.AddPage(SelectedRendererTarget, picker);
      _pageNavigator.SetActivePage(SelectedRendererTarget, picker, true);
      SymbolizerBase = picker;
      await picker.InitAsync(symbolApply, viewingMode, symbolsXML);
    }
  }
}
