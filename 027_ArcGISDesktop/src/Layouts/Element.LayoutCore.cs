using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Layouts
{
  public abstract partial class Element
  {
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
