using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// The view of a report's layout in a report pane: a layout view that knows its report and
  /// hands out the report view of the public API.
  /// </summary>
  internal partial class ReportViewInternal : LayoutViewInternal
  {
    internal ReportViewInternal(int projectID, Report report, CIMLayoutView cimLayoutView)
      : base(projectID, report?.Layout, cimLayoutView)
    {
      Report = report;
    }

    /// <summary>The report the view shows.</summary>
    internal Report Report { get; }

    /// <summary>The report view of the public API over this view (set by it).</summary>
    internal ReportView ReportView { get; set; }

    /// <summary>The active layout view when it is a report's.</summary>
    internal static ReportViewInternal Active => LayoutsModule.ActiveLayoutView as ReportViewInternal;

    /// <summary>The report view over this view, made on first use.</summary>
    internal ReportView ToReportView() => ReportView ?? new ReportView { ReportViewInternal = this };

    /// <summary>Draws the report's page again.</summary>
    internal void Refresh() => LayoutsModule.LayoutService.RefreshDrawing(Project.Current.GetID(), Layout?.URI);
  }
}
