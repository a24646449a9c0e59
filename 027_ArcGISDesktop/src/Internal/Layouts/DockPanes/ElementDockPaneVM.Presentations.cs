using System.Linq;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal partial class ElementDockPaneVM
  {
    /// <summary>
    /// Shows the pane at the page asked for: the first tab whose plug-in is the element's options (Options), its
    /// symbol's style (Style) or its text symbol (Text); Last keeps the tab shown. The pane is activated.
    /// </summary>
    internal void ShowPane(ElementDockPaneEnum pane)
    {
      MainTab tab = null;
      switch (pane)
      {
        case ElementDockPaneEnum.Options:
          tab = MainTabs.FirstOrDefault(t => t.SubElement?.PlugInVM is ElementOptionsPlugInVM || t.SubElement?.PlugInVM is ElementPartOptionsPlugInVM);
          break;
        case ElementDockPaneEnum.Style:
          tab = MainTabs.FirstOrDefault(t => t.SubElement?.PlugInVM is StylePlugInVM);
          break;
        case ElementDockPaneEnum.Text:
          tab = MainTabs.FirstOrDefault(t => t.SubElement?.PlugInVM is TextSymbolPlugInVM);
          break;
      }
      if (tab != null)
        SelectedMainTab = tab;
      Activate();
    }
  }
}
