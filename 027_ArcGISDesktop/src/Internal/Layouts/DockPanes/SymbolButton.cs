using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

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
    internal static void SelectSubElement(string token, StyleItemType styleItemType)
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

    /// <summary>
    /// The symbol gallery of the default symbols: the style item picker for that kind of symbol
    /// shown with the title; the symbol picked, or null when it is cancelled or nothing is picked.
    /// </summary>
    internal static async Task<CIMSymbolReference> ShowSymbolGalleryAsync(string title, StyleItemType styleItemType)
    {
      var picker = new StyleItemPickerViewModel(title, styleItemType, title);
      DialogManager.ShowDialog(picker);
      if (!picker.DialogResult.GetValueOrDefault() || picker.SelectedItem?.ItemXml == null)
        return null;
      return await QueuedTask.Run(() => XmlUtil.DeserializeCIMObject(picker.SelectedItem.ItemXml) as CIMSymbolReference);
    }

    /// <summary>
    /// A copy of the symbol with its color, or with a polygon symbol's outline color, set; null
    /// for no symbol.
    /// </summary>
    internal static Task<CIMSymbolReference> ApplySymbolColor(CIMSymbolReference symbolReference, CIMColor color, bool outline = false)
    {
      return QueuedTask.Run(() =>
      {
        var copy = symbolReference == null ? null : CIMObject.Clone(symbolReference) as CIMSymbolReference;
        if (copy?.Symbol == null)
          return null;
        if (outline && copy.Symbol is CIMPolygonSymbol polygonSymbol)
          polygonSymbol.SetOutlineColor(color);
        else
          copy.Symbol.SetColor(color);
        return copy;
      });
    }

    /// <summary>
    /// A copy of the symbol with its size set (a point symbol's markers, a line symbol's or a
    /// polygon symbol's outline width); null for no symbol.
    /// </summary>
    internal static Task<CIMSymbolReference> ApplySymbolSize(CIMSymbolReference symbolReference, double size)
    {
      return QueuedTask.Run(() =>
      {
        var copy = symbolReference == null ? null : CIMObject.Clone(symbolReference) as CIMSymbolReference;
        if (copy?.Symbol == null)
          return null;
        copy.Symbol.SetSize(size);
        return copy;
      });
    }

    /// <summary>
    /// Applies the value to that style of the elements' part (the sub element with its part token):
    /// a color or a symbol in its XML form, a size or width as text.
    /// </summary>
    internal static Task ApplyStyleAsync(ArcGIS.Desktop.Internal.Mapping.View view, Element[] elements, object value, ServiceContracts.SubStyle subStyle, string subElementPart)
    {
      string styleXml = value is CIMObject cimObject ? cimObject.ToXml() : value?.ToString();
      return Element.ApplyStyleAsync(view, elements, styleXml, subStyle, false, subElementPart);
    }
  }
}
