using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>
  /// The button that shows a symbol in the element pane's panels and symbol groups; pressed, it
  /// points the element pane at the part of the element whose symbol is to be picked.
  /// </summary>
  internal class SymbolButton : Button
  {
    public static readonly DependencyProperty SymbolProperty =
      DependencyProperty.Register(nameof(Symbol), typeof(CIMSymbolReference), typeof(SymbolButton));

    public CIMSymbolReference Symbol
    {
      get => (CIMSymbolReference)GetValue(SymbolProperty);
      set => SetValue(SymbolProperty, value);
    }

    /// <summary>
    /// Chooses the entry of the selection's tree whose part begins with the token (a part name and
    /// the element part's token) and takes that kind of symbol, so the element pane shows its
    /// symbol gallery; nothing changes when no entry matches.
    /// </summary>
    internal void SelectSubElement(string token, StyleItemType styleItemType)
    {
      SubElement subElement = LayoutsModule.SubElements?.FirstOrDefault(s =>
        s.StyleItemType == styleItemType && string.Compare(token, 0, s.Part, 0, token.Length) == 0);
      if (subElement == null)
        return;
      ElementDockPaneVM pane = ElementDockPaneVM.GetElementDockPane();
      ElementDockPaneVM.MainTab tab = pane?.MainTabs.FirstOrDefault(t => t.SubElement == subElement);
      if (tab != null)
        pane.SelectedMainTab = tab;
      else
        LayoutsModule.SubElement = subElement;
    }
  }
}
