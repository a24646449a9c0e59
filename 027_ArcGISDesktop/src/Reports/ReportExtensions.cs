using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>
  /// What a report's sections are (group, details, related report, supplemental page), a
  /// section's bounds, and the panes that show a report.
  /// </summary>
  public static class ReportExtensions
  {
    /// <summary>An element a report section takes (pasted or inserted): graphics, pictures, text, map and chart frames, groups.</summary>
    internal static bool IsSupportedReportElement(ArcGIS.Core.CIM.CIMElement element) =>
      element is ArcGIS.Core.CIM.CIMGraphicElement || element is ArcGIS.Core.CIM.CIMMapFrame || element is ArcGIS.Core.CIM.CIMChartFrame
      || element is ArcGIS.Core.CIM.CIMGroupElement;

    internal static bool IsGroupElement(this ReportSectionElement section) => section is ReportGroupHeader || section is ReportGroupFooter;

    /// <summary>Whether the element is the group header or footer of that group field (a blank field name matches none).</summary>
    internal static bool IsGroupElement(this Element element, string fieldName) =>
      !string.IsNullOrWhiteSpace(fieldName)
      && (element is ReportGroupHeader header && header.GroupFieldName == fieldName || element is ReportGroupFooter footer && footer.GroupFieldName == fieldName);

    internal static bool IsDetailsElement(this ReportSectionElement section) => section is ReportDetails;

    internal static bool IsRelatedReportElement(this ReportSectionElement section) => section is ReportRelateSection;

    internal static bool IsSupplementalPageSectionElement(this ReportSectionElement section) => section is ReportPageSection;

    /// <summary>The section's bounds on the page: those of its boundary overlay where it has one, else its own.</summary>
    internal static EnvelopeN QueryElementBounds(this ReportSectionElement section) =>
      CIMGeomertyHelper.ToCIMGeometry((section.OverlayElement ?? section).GetBounds()) as EnvelopeN;

    /// <summary>The panes that show the report of that path (every report pane for none); null when there are none.</summary>
    internal static List<ReportPaneViewModel> GetReportPanes(this PaneCollection panes, string reportURI)
    {
      var reportPanes = panes?.OfType<ReportPaneViewModel>().Where(p => reportURI == null || p.ReportView?.Report?.URI == reportURI).ToList();
      return reportPanes?.Count > 0 ? reportPanes : null;
    }
  }
}
