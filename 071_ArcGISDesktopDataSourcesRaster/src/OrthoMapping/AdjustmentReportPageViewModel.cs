/*
 * Creates the report viewer model when the page initializes, pointing it at the report item path
 * from the workspace info held in the second element of the page's Data array.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// Displays the adjustment report
  /// </summary>
  internal class AdjustmentReportPageViewModel : Page
  {
    public ReportViewerViewModel ReportViewerVM { get; private set; }
    public AdjustmentReportPageViewModel()
    {
    }

    protected override Task InitializeAsync()
    {
      var data = (object[])Data;
      string reportPath = (data?[1] as IOrthoWorkspaceInfoInterop)?.GetItemPath(esriOrthoWksItemType.Report);
      // A null Data array, a second element that is not workspace info, or a null path all give an
      // empty path instead of null.
      reportPath = reportPath ?? string.Empty;
      ReportViewerVM = new ReportViewerViewModel() { HtmlReportDocument = reportPath };
      return Task.CompletedTask;
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
    }

    protected override Task CommitAsync()
    {
      return base.CommitAsync();
    }
  }
}
