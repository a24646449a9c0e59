using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutsModule
  {
    /// <summary>
    /// The most graphic elements a graphics layer takes, checked before elements are added. No file gives the number: the
    /// engine keeps its own limit and answers E_GRAPHIC_ELEMENT_COUNT_LIMIT_REACHED, which the exception translator reads.
    /// </summary>
    internal const int GRAPHIC_ELEMENT_COUNT_LIMIT = int.MaxValue;

    /// <summary>
    /// Converts the elements of a layout to graphics. Stand-in: the element service holds no conversion call, so the
    /// elements stay as they are and are selected (the callers read the layout's selection as the converted graphics).
    /// </summary>
    internal void ConvertToGraphics(Layout layout, IEnumerable<Element> elements)
    {
      layout?.SelectElements(elements);
    }

    /// <summary>One polygon or line graphic is selected: its shape can be kept as a legend patch.</summary>
    internal bool CanCreateLegendPatch =>
      (GetSingleSelectedElement()?.CIMElement as CIMGraphicElement)?.Graphic is CIMPolygonGraphic or CIMLineGraphic;

    /// <summary>Saves the selected graphic's shape as an area or line legend patch through the save symbol dialog.</summary>
    internal async void CreateLegendPatch()
    {
      if (!CanCreateLegendPatch)
        return;
      var graphic = (GetSingleSelectedElement().CIMElement as CIMGraphicElement).Graphic;
      var item = graphic is CIMPolygonGraphic
        ? new StyleItemInternal(StyleItemType.AreaLegendPatch, new CIMAreaLegendPatch())
        : new StyleItemInternal(StyleItemType.LineLegendPatch, new CIMLineLegendPatch());
      await Utilities.StartOnUIThread(() => DialogManager.ShowDialog(new SaveSymbolAsViewModel(item)));
    }
  }
}
