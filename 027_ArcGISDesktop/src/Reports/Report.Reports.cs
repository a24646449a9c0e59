using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>The report's data sources and their fields as the report commands, wizard and property pages change them, and its sections.</summary>
  public partial class Report
  {
    /// <summary>The data source of the report's main section.</summary>
    public ReportDataSource DataSource => ReportSection?.DataSource;

    /// <summary>The report sections of the report (the main report's and its sub reports'), at any depth.</summary>
    internal IEnumerable<ReportSection> ReportSections => Layout.GetFlattenedElements<ReportSection>();

    /// <summary>Selects every element at the top of the report.</summary>
    public void SelectAllElements() => SelectElements(Layout.GetElements().OfType<Element>());

    /// <summary>
    /// Makes the section the active one (with select, selected as well). Without a section nothing changes, unless
    /// <paramref name="clearWithoutSection"/> is set: then the report has no active section (choosing the report's root).
    /// </summary>
    internal void ActivateReportSection(ReportSectionElement section, bool select, bool clearWithoutSection)
    {
      if (section == null)
      {
        if (clearWithoutSection)
          ActiveSection = null;
        return;
      }
      ActivateReportSection(section, select);
    }

    /// <summary>Whether the data source of the section has attachments (on the worker thread).</summary>
    internal Task<bool> HasAttachmentsAsync(string reportSectionName) =>
      QueuedTask.Run(() => ReportsModule.ReportService.DataSourceHasAttachments(ProjectID, URI, reportSectionName));

    /// <summary>Gives the report section a new data source (called on the worker thread).</summary>
    internal void SetDataSource(ReportDataSource dataSource, string reportSectionName) =>
      ReportsModule.ReportService.ApplyDataSource(ProjectID, URI, XmlUtil.SerializeCartoXObject(dataSource.ToCIMReportDataSource()), reportSectionName);

    /// <summary>Gives the related report section a new data source through the relate of that name (called on the worker thread).</summary>
    internal void SetRelatedDataSource(ReportDataSource dataSource, string relatedReportSectionName, string relateName) =>
      ReportsModule.ReportService.SetRelatedDataSource(ProjectID, URI, relatedReportSectionName, XmlUtil.SerializeCartoXObject(dataSource.ToCIMReportDataSource()), relateName);

    /// <summary>Sets the fields (with their grouping and sorting) of the report section's data source (called on the worker thread).</summary>
    internal void SetDataSourceFields(string reportSectionName, IEnumerable<CIMReportField> fields) =>
      ReportsModule.ReportService.SetDataSourceFields(ProjectID, URI, XmlUtil.SerializeCartoXObject(fields?.ToArray()), reportSectionName);

    /// <summary>Sets the fields of the related report section's data source (called on the worker thread).</summary>
    internal void SetRelatedDataSourceFields(string relatedReportSectionName, IEnumerable<CIMReportField> fields) =>
      ReportsModule.ReportService.SetRelatedDataSourceFields(ProjectID, URI, XmlUtil.SerializeCartoXObject(fields?.ToArray()), relatedReportSectionName);
    /// <summary>
    /// Exports the report's pages in the format (called on the worker thread): the pages chosen for the report in the
    /// export dialog (all pages where none were chosen), the callback told of the export's progress.
    /// </summary>
    internal void Export(ExportFormat exportFormat, IExportEventsCallback exportEventsCallback)
    {
      var advFormat = Internal.Mapping.Utilities.PopulateExportParameters(exportFormat);
      var parameters = advFormat.Item1;
      var props = new esriBGLExploratoryAnalysisProps();
      LayoutsModule.Current.ExportPageSettings.TryGetValue(URI, out DDPSettings settings);
      ReportsModule.ReportService.Export(ProjectID, URI, advFormat.Item2, ref parameters, ref props, exportEventsCallback, 0, -1,
        settings?.PageOptions ?? ExportPageOptions.ExportAllPages, settings?.PageRange ?? string.Empty);
    }

    /// <summary>
    /// Makes the report's preview pages in the repository (a clone of the project) and keeps their paths in
    /// <see cref="PreviewPages"/>: as many pages as the report options ask for (0, all of them).
    /// </summary>
    internal void GetReportPreviewPages(int repositoryID, IExportEventsCallback exportEventsCallback) =>
      PreviewPages = ReportsModule.ReportService.GetReportPreviewPages(repositoryID, URI,
        ArcGIS.Desktop.Internal.Layouts.Properties.Settings.Default.ReportPreviewPageNumber, exportEventsCallback);
    /// <summary>
    /// Gives the section the report's expressions (called on the worker thread). The report service takes the
    /// expressions alone; the names an expression had and has now (in the same order) are the ones the page renamed.
    /// </summary>
    internal void SetExpressions(IEnumerable<CIMExpressionInfo> expressions, string sectionName, IEnumerable<string> originalExpressionNames, IEnumerable<string> renamedExpressionNames) =>
      ReportsModule.ReportService.SetReportExpressions(ProjectID, URI, XmlUtil.SerializeCartoXObject(expressions?.ToArray()), sectionName);

    /// <summary>Renames the related report's section (called on the worker thread).</summary>
    internal void SetRelatedReportName(string relatedReportSectionName, string name) =>
      (FindElement(relatedReportSectionName) as ReportRelateSection)?.SetName(name);
  }
}
