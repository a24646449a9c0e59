using System.Linq;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal partial class ReportPaneViewModel
  {
    /// <summary>
    /// A report's sections are group elements to the layout's selection states: where the report pane's
    /// selection holds a section, the group states that the layout set for it are taken back, so that the
    /// group commands do not take a section for a group that the user made.
    /// </summary>
    internal static void RemoveStateForReportElements(ViewerPaneViewModel pane)
    {
      if (pane is not ReportPaneViewModel || pane.State == null)
        return;
      var elements = ElementUtil.GetSelectedElements(pane.View?.ElementContainer);
      if (elements == null || !elements.Any(e => e is ReportSectionElement))
        return;
      pane.State.Deactivate("esri_layouts_selectedGroupElements");
      pane.State.Deactivate("esri_layouts_selectionIsSingleGroup");
      pane.State.Deactivate("esri_layouts_multiLevelSelection");
    }
  }
}
