using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Reports
{
  public partial class Report
  {
    /// <summary>
    /// The export pane's export of the report in the repository given (a background clone or the project), called on
    /// a worker thread: the pages picked (all, or the range typed), the page numbers offset and their total overridden
    /// as the pane set them; the report's filters kept or the selection used, and a query appended to the report's.
    /// </summary>
    internal void ExportInternal(int repositoryID, ExportFormat exportFormat, IExportEventsCallback exportEvents,
      int startingPageNumberLabelOffset, int totalPageNumberOverride, ExportPageOptions pageOption, string pageRange,
      bool preserveReportFilters, string additionalSQLQuery)
    {
      if (!exportFormat.ValidateOutputFilePath())
        throw new System.Exception("Invalid File Path");
      var advFormat = Utilities.PopulateExportParameters(exportFormat);
      var parameters = advFormat.Item1;
      var props = new esriBGLExploratoryAnalysisProps();
      ReportsModule.ReportService.Export(repositoryID, URI, advFormat.Item2, ref parameters, ref props, exportEvents,
        startingPageNumberLabelOffset, totalPageNumberOverride, pageOption, pageRange ?? string.Empty,
        useSelection: !preserveReportFilters, appendQuery: additionalSQLQuery ?? string.Empty);
    }
  }
}
