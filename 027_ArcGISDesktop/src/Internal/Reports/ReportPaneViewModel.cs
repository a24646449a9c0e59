using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// The report pane (esri_reports_reportPane, and esri_reportTemplates_reportTemplatePane for a
  /// template): a layout pane whose view is the view of a report of the reports module.
  /// </summary>
  internal partial class ReportPaneViewModel : LayoutPaneViewModel, IReportPane
  {
    public ReportPaneViewModel(CIMView cimView)
      : base(cimView)
    {
    }

    /// <summary>The pane's report view (null until the pane has made it).</summary>
    internal ReportViewInternal ReportViewInternal => View as ReportViewInternal;

    /// <summary>The report the pane shows.</summary>
    internal Report Report => ReportViewInternal?.Report;

    public ReportView ReportView => ReportViewInternal?.ToReportView();

    CIMLayoutView IReportPane.ViewState => ViewState as CIMLayoutView;

    /// <summary>The reports module's report of the view state's path: the pane makes its view of it.</summary>
    public override Task InitializeFromViewState()
    {
      if (_cimView is not CIMLayoutView cimLayoutView || Project.Current == null)
        return Task.CompletedTask;
      var report = ReportsModule.Current?.GetReport(cimLayoutView.ViewableObjectPath);
      if (report == null)
        return Task.CompletedTask;
      Caption = report.Name;
      View = new ReportViewInternal(Project.Current.GetID(), report, cimLayoutView);
      return Task.CompletedTask;
    }

    /// <summary>Makes the pane's contents anew (refreshAll), loads the items of the shown order again, or reads the element's item again.</summary>
    internal void RefreshTOC(bool refreshAll, Element element = null)
    {
      var contents = ReportViewInternal?.ContentsVM;
      if (contents == null)
        return;
      if (refreshAll)
        contents.Create();
      else if (element == null)
        contents.LayoutItemVM?.LoadChildren();
      if (refreshAll || element == null)
      {
        contents.SyncSelection();
        return;
      }
      var item = contents.LayoutItemVM?.Find(i => (i as TOCElementViewModel)?.Element == element).OfType<TOCElementViewModel>().FirstOrDefault();
      if (item != null)
        item.OnElementUpdated();
      else
        contents.LayoutItemVM?.LoadChildren();
    }
  }
}
