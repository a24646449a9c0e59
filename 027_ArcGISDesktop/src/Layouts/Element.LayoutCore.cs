using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Layouts
{
  public abstract partial class Element
  {
    /// <summary>
    /// The fonts of the active element view's selection for the font controls: those of the text being edited in
    /// place, else those of the selected elements' text.
    /// </summary>
    internal static Task<FontInfos> QuerySelectedFontsAsync() => QueuedTask.Run(() =>
      QueryInlineEditingFonts(null) ?? GetFontInfos(ElementUtil.GetSelectedElements(LayoutsModule.ActiveElementView?.ElementContainer), null));

    /// <summary>
    /// The fonts of the text symbols of the elements' text graphics, one entry an element with text; null when none
    /// has text, and for a sub element (the background, border or shadow of an element, which hold no text).
    /// </summary>
    internal static FontInfos GetFontInfos(Element[] elements, string subElement)
    {
      if (!string.IsNullOrEmpty(subElement))
        return null;
      var symbols = (elements ?? new Element[0])
        .Select(element => ((element?.CIMElement as CIMGraphicElement)?.Graphic as CIMTextGraphicBase)?.Symbol?.Symbol as CIMTextSymbol)
        .Where(symbol => symbol != null).ToArray();
      if (symbols.Length == 0)
        return null;
      return new FontInfos(symbols.Select(s => s.FontFamilyName).ToArray(), symbols.Select(s => s.FontStyleName).ToArray(),
        symbols.Select(s => s.FontType).ToArray(), symbols.Select(s => s.FontVariationSettings).ToArray());
    }

    /// <summary>
    /// Copies of the text symbols of the selected elements' text graphics, one array an element in the order of
    /// ElementUtil.SelectedElements (empty for an element without text), for the font controls to change and apply
    /// as the elements' styles; null when nothing is selected.
    /// </summary>
    internal static System.Collections.Generic.IList<CIMSymbolReference[]> GetTextSymbols()
    {
      var elements = ElementUtil.SelectedElements;
      if (elements == null || elements.Length == 0)
        return null;
      return elements.Select(element => ((element?.CIMElement as CIMGraphicElement)?.Graphic as CIMTextGraphicBase)?.Symbol)
        .Select(symbol => symbol == null ? new CIMSymbolReference[0] : new[] { (CIMSymbolReference)CIMObject.Clone(symbol) })
        .ToList();
    }

    /// <summary>
    /// Brings forward the ribbon's design tab of the one selected element of the active element view, where
    /// its kind has one (a map frame, a north arrow, a scale bar).
    /// </summary>
    internal static void ActivateSelectedElementTab()
    {
      var elements = ElementUtil.GetSelectedElements(LayoutsModule.ActiveElementView?.ElementContainer);
      if (elements == null || elements.Length != 1)
        return;
      string tabID = elements[0] switch
      {
        MapFrame => Constants.MapFrameDesignTab,
        NorthArrow => Constants.NorthArrowDesignTab,
        ScaleBar => Constants.ScaleBarDesignTab,
        _ => null
      };
      if (tabID != null)
        FrameworkApplication.ActivateTab(tabID);
    }
  }
}
