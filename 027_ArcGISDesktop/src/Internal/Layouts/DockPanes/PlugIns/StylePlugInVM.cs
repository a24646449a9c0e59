using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// The element pane's symbol plug-in: it edits the symbol of the chosen entry (a part of the
  /// selected elements), or in style mode the symbol of the active catalog style's part.
  /// </summary>
  internal class StylePlugInVM : DockPanePlugInVMBase
  {
    private SubElement _subElement;
    private CIMSymbolReference _symbol;

    internal override string Caption => Resources.Symbol;

    /// <summary>The entry whose symbol is edited.</summary>
    public SubElement SubElement
    {
      get => _subElement;
      private set => SetProperty(ref _subElement, value, () => SubElement);
    }

    /// <summary>The style's symbol in style mode; the selected elements' part is styled through the entry.</summary>
    public CIMSymbolReference Symbol
    {
      get => _symbol;
      private set => SetProperty(ref _symbol, value, () => Symbol);
    }

    internal override void OnShow(bool show)
    {
      if (!show)
        return;
      SubElement = LayoutsModule.SubElement;
      Symbol = IsStyle ? CatalogStyleManager.ActiveStylePlugIn?.Symbol : null;
    }
  }
}
